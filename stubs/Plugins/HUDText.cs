// Stand-in for NGUI's HUD Text add-on (Tasharen): HUDText and UIFollowTarget; no file of the game uses their members.
using UnityEngine;

public class HUDText : MonoBehaviour { }

public class UIFollowTarget : MonoBehaviour { }
