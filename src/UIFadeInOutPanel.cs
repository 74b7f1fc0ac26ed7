/*
 * Shows a full-screen colored overlay that fades in to full opacity and back out over a set
 * duration, then runs a Lua callback and destroys itself. BeginFade only creates the host object;
 * Init must be called before the first Update, because Update treats a missing texture as finished
 * and tears down at once. Init stores timing and color, then CreatePanel builds the overlay with
 * that color. Update drives the alpha each frame, and when time runs out calls DoCallBack and then
 * Destroy.
 */
using UnityEngine;
using System;
using LuaInterface;

public class UIFadeInOutPanel : MonoBehaviour {
	public static UIFadeInOutPanel BeginFade() {
		GameObject obj = new GameObject("UIFadeInOutPanel");
		return obj.AddComponent<UIFadeInOutPanel>();
	}
	/// <summary>
	/// Removes the overlay panel first, since it is parented under the UI root rather than this
	/// object, then the host object.
	/// </summary>
	public void Destroy() {
		if (mPanelRoot != null) {
			Destroy(mPanelRoot.gameObject);
			mPanelRoot = null;
		}
		mTexture = null;
		Destroy(gameObject);
	}
	void CreatePanel() {
		mPanelRoot = NGUITools.AddChild<UIPanel>(GameUIManager.instance.uiRoot);
		mPanelRoot.name = "FadeInOutPanel";
		// A high depth draws this panel above the other UI panels.
		mPanelRoot.depth = 600000;//UIFadeInOutTexture的深度
		//创建一个贴图
		mTexture = NGUITools.AddChild<UITexture>(mPanelRoot.gameObject);
		// The collider lets the overlay catch input aimed at widgets beneath it while the fade
		// runs.
		NGUITools.AddWidgetCollider(mTexture.gameObject);
		mTexture.gameObject.layer = CommonConst.UIUpLayer;
		Texture2D t = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		t.SetPixel(0, 0, mColor);
		// The pixel is uploaded once; passing true drops the CPU-side copy, so the texture can't
		// be written again.
		t.Apply(false, true);
		mTexture.mainTexture = t;
		mTexture.type = UIBasicSprite.Type.Sliced;
		mTexture.alpha = 0;
		mTexture.anchorType = UIRect.AnchorType.Unified;
		mTexture.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
		// Anchoring all four sides to the panel stretches the one-pixel texture over the whole
		// panel.
		mTexture.leftAnchor.target = mPanelRoot.gameObject.transform;
		mTexture.rightAnchor.target = mPanelRoot.gameObject.transform;
		mTexture.topAnchor.target = mPanelRoot.gameObject.transform;
		mTexture.bottomAnchor.target = mPanelRoot.gameObject.transform;
	}

	private UIPanel mPanelRoot;
	private UITexture mTexture;
	private float mDuration;
	private float mSpeed;
	private float mPastTime;
	private Color mColor;
	private LuaFunction mEndCallBack;


    //------------------对外接口--------------------
	//执行淡化事件的  持续时间
	//淡化的颜色
	//淡化结束回调
	public void Init(float _duration, Color _color, LuaFunction _callBack) {
		mDuration = _duration;
		mSpeed = 1.0f/mDuration;
		mPastTime = 0;
		mColor = _color;
		mEndCallBack = _callBack;
		CreatePanel();
	}

	private void DoCallBack() {
		if (mEndCallBack != null) {
			mEndCallBack.Call();
			// Checked again after the Lua call; clearing it afterwards means the callback runs at
			// most once.
			if (mEndCallBack != null) {
				mEndCallBack.Dispose();
				mEndCallBack = null;
			}
		}
	}

	void Update() {
		if (mTexture != null && mPastTime <= mDuration) {
			mPastTime += Time.deltaTime;
			// The alpha follows half a sine wave over the duration: with a duration of 2, t=0.5
			// gives sin(π/4)≈0.71, and t=1 gives 1. The overshoot on the last frame makes sin
			// negative, and Lerp clamps that to 0.
			float curAlpha = Mathf.Lerp(0.0f, 1.0f, Mathf.Sin(mSpeed*mPastTime*Mathf.PI));
			mTexture.alpha = curAlpha;
		} else {
			DoCallBack();
			Destroy();
		}
	}
}
