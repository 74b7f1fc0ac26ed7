// Stand-in for NGUI (Tasharen's UI plug-in): the classes LuaBinder names a wrap for that no file of the game uses.
using UnityEngine;

/// <summary>
/// Every class here is an empty shell with no fields or methods, and NGUIMath is empty too, unlike
/// NGUI, whose classes of these names carry their own members and behaviour.
/// </summary>
public class UILocalize : MonoBehaviour { }
public class UIOrthoCamera : MonoBehaviour { }
public class UISpriteAnimation : MonoBehaviour { }
public class UIStretch : MonoBehaviour { }
public class UITextList : MonoBehaviour { }
public class UITooltip : MonoBehaviour { }
public class UIViewport : MonoBehaviour { }
public class SpringPosition : MonoBehaviour { }
public class TweenColor : UITweener { }
public class TweenFOV : UITweener { }
public class TweenHeight : UITweener { }
public class TweenOrthoSize : UITweener { }
public class TweenPosition : UITweener { }
public class TweenRotation : UITweener { }
public class TweenTransform : UITweener { }
public class TweenVolume : UITweener { }
public class TweenWidth : UITweener { }
public class LanguageSelection : MonoBehaviour { }
public class TypewriterEffect : MonoBehaviour { }
public class UIButtonKeys : UIKeyNavigation { }
public class UIButtonRotation : MonoBehaviour { }
public class UICenterOnChild : MonoBehaviour { }
public class UICenterOnClick : MonoBehaviour { }
public class UIDragCamera : MonoBehaviour { }
public class UIDragDropContainer : MonoBehaviour { }
public class UIDragDropItem : MonoBehaviour { }
public class UIDraggableCamera : MonoBehaviour { }
public class UIDragObject : MonoBehaviour { }
public class UIDragResize : MonoBehaviour { }
public class UIEventTrigger : MonoBehaviour { }
public class UIGrid : UIWidgetContainer { }
public class UIImageButton : MonoBehaviour { }
public class UIPlayAnimation : MonoBehaviour { }
public class UIPlaySound : MonoBehaviour { }
public class UIPlayTween : MonoBehaviour { }
public class UISavedOption : MonoBehaviour { }
public class UIScrollBar : UIProgressBar { }
public class UISoundVolume : MonoBehaviour { }
public class UIWrapContent : MonoBehaviour { }
public class UIAnchor : MonoBehaviour { }
public static class NGUIMath { }
