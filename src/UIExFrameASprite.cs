/*
 * A UISprite that shows one name from mSprites at a time and, while playing, steps through them in
 * Update once per mIntervalSec, looping or stopping at the last frame according to playStyle. Its
 * atlas is looked up by name through the ResCommon.instance hooks. InitAtlas asks once and, if the
 * atlas is not ready, asks again from the load callback. ReleaseAtlas reports the held atlas to
 * the static ReduceAtlasCountHandler before dropping it, and the AtlasName setter, Clear and
 * OnDestroy all go through it, so a held atlas is reported once before the sprite lets it go.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// The game's sprite: it names its atlas (AtlasName), gets it through ResCommon's hooks, and plays
/// its frames (mSprites) one every mIntervalSec. A sprite that starts without its atlas queues itself
/// with the resource manager, which calls InitAtlas and CreatePanel once the atlas is loaded; when the
/// sprite lets an atlas go (Clear, a new AtlasName, destroy) it tells ReduceAtlasCountHandler.
/// </summary>
public class UIExFrameASprite : UISprite
{
    public delegate void ReduceAtlasCountDelegate(UIExFrameASprite sp, string atlasName);
    public enum PlayStyle { Loop, Once }

    /// <summary>
    /// Static, so one handler serves every sprite; ReleaseAtlas calls it only while an atlas is
    /// held and the name is non-empty.
    /// </summary>
    public static ReduceAtlasCountDelegate ReduceAtlasCountHandler;
    /// <summary>
    /// Frame names in play order; the entry at mFrame is the one on screen.
    /// </summary>
    public List<string> mSprites = new List<string>();
    /// <summary>
    /// Called with this sprite each time SetAtlas assigns a non-null atlas.
    /// </summary>
    public LuaFunction resLoadCallback;
    public bool PerfectAfterLoad;
    public float mIntervalSec = 0.1f;
    public bool ignoreBatch;
    public bool Gray;
    public PlayStyle playStyle;
    [SerializeField] string mAtlasName;
    /// <summary>
    /// mFrame indexes mSprites; mTime is time gathered toward the next step.
    /// </summary>
    int mFrame;
    float mTime;
    bool mPlaying;

    public int spriteCount => mSprites.Count;
    /// <summary>
    /// Null without an atlas; with Gray set, the atlas's gray material when it has one, else its
    /// normal sprite material.
    /// </summary>
    public Material material => atlas == null ? null : Gray && atlas.grayMaterial != null ? atlas.grayMaterial : atlas.spriteMaterial;
    public string SpriteName { get { return spriteName; } set { spriteName = value; } }

    public string AtlasName
    {
        get { return mAtlasName; }
        set
        {
            // The same name does nothing, so the held atlas is kept and not reported. A new name
            // releases the old atlas under the old name and leaves atlas null until InitAtlas
            // runs.
            if (value == mAtlasName) return;
            ReleaseAtlas();
            mAtlasName = value;
        }
    }

    public static UIExFrameASprite Create(string prefabOrObjName, GameObject parent)
    {
        UIExFrameASprite sp = NGUITools.AddChild<UIExFrameASprite>(parent);
        sp.name = prefabOrObjName;
        return sp;
    }

    /// <summary>A sprite (from the pool when it has one) called name under parent, showing defaultSprite of atlasName.</summary>
    public static UIExFrameASprite Create(string atlasName, GameObject parent, string name, string defaultSprite)
    {
        // The pool hook is optional. A pooled sprite is re-parented and reset to zero position,
        // unit scale and the parent's layer; otherwise a new child is added.
        UIExFrameASprite sp = ResCommon.instance.getSpriteFromPool != null ? ResCommon.instance.getSpriteFromPool() : null;
        if (sp == null) sp = Create(name, parent);
        else
        {
            sp.name = name;
            sp.transform.parent = parent != null ? parent.transform : null;
            sp.transform.localPosition = Vector3.zero;
            sp.transform.localScale = Vector3.one;
            if (parent != null) sp.gameObject.layer = parent.layer;
        }
        sp.AtlasName = atlasName;
        sp.mSprites.Clear();
        // An empty defaultSprite leaves no frames, yet spriteName is still set to it.
        if (!string.IsNullOrEmpty(defaultSprite)) sp.mSprites.Add(defaultSprite);
        sp.spriteName = defaultSprite;
        sp.InitAtlas();
        return sp;
    }

    void Start()
    {
        // Create has already run InitAtlas, which clears dirty, so only a sprite whose atlas was
        // never asked for is queued here.
        if (dirty && atlas == null && !string.IsNullOrEmpty(mAtlasName) && ResCommon.instance.pushSpriteIntoCreateContentList != null)
            ResCommon.instance.pushSpriteIntoCreateContentList(this);
        dirty = false;
    }

    void OnDestroy() { ReleaseAtlas(); }

    void ReleaseAtlas()
    {
        if (atlas != null && !string.IsNullOrEmpty(mAtlasName) && ReduceAtlasCountHandler != null) ReduceAtlasCountHandler(this, mAtlasName);
        atlas = null;
    }

    /// <summary>Gets the atlas through ResCommon.getAtlas; when it is still loading, tries once more when the load ends.</summary>
    public void InitAtlas()
    {
        if (atlas != null || string.IsNullOrEmpty(mAtlasName) || ResCommon.instance.getAtlas == null) return;
        // Captured so the callback can tell whether the sprite still wants this atlas.
        string name = mAtlasName;
        dirty = false;
        SetAtlas(ResCommon.instance.getAtlas(gameObject, name, () =>
        {
            // this != null uses Unity's check for a destroyed object. A destroyed sprite, one that
            // already holds an atlas, or one renamed since is left alone. The retry passes no
            // callback, so it never retries again.
            if (this != null && atlas == null && mAtlasName == name) SetAtlas(ResCommon.instance.getAtlas(gameObject, name, null));
        }));
    }

    void SetAtlas(UIAtlas a)
    {
        // A null result, as while loading, leaves atlas null for the callback to fill.
        if (a == null) return;
        atlas = a;
        if (PerfectAfterLoad)
        {
            // Sizes the widget to the current frame's width and height in the atlas; if that name
            // is not in the atlas, the size stays.
            UISpriteData sd = a.spriteList.Find(s => s.name == spriteName);
            if (sd != null) { width = sd.width; height = sd.height; }
        }
        if (resLoadCallback != null) resLoadCallback.Call(this);
    }

    /// <summary>Lets the atlas and the frames go.</summary>
    public void Clear()
    {
        Stop();
        // Released while mAtlasName still holds the name, which ReleaseAtlas needs; the field is
        // then cleared directly, bypassing the setter.
        ReleaseAtlas();
        mAtlasName = null;
        mSprites.Clear();
        mFrame = 0;
        spriteName = null;
    }

    public void OnInit()
    {
        InitAtlas();
        ResetToBegin();
    }

    public void ChangeSprite(int index, string name)
    {
        if (index < 0 || index >= mSprites.Count) return;
        mSprites[index] = name;
        // Only a change to the frame on screen shows at once; other frames show when reached.
        if (index == mFrame) spriteName = name;
    }

    public void AddSprite(string name)
    {
        mSprites.Add(name);
        // The first frame added becomes the shown one.
        if (mSprites.Count == 1) spriteName = name;
    }

    public void RemoveSprite(string name)
    {
        mSprites.Remove(name);
        // Only the first matching name is removed. Example: frames a, b, c at mFrame 2; removing a
        // leaves two, and 2 >= 2 wraps mFrame to 0. Removing an earlier frame while mFrame stays
        // in range moves the display to the next name.
        if (mFrame >= mSprites.Count) mFrame = 0;
        spriteName = mSprites.Count > 0 ? mSprites[mFrame] : null;
    }

    public void SetIntervalSec(float sec) { mIntervalSec = sec; }

    /// <summary>
    /// Restarts the timing, not the frame; ResetToBegin goes back to frame 0.
    /// </summary>
    public void Play() { mPlaying = true; mTime = 0f; }

    public void Stop() { mPlaying = false; }

    public void ResetToBegin()
    {
        mFrame = 0;
        mTime = 0f;
        if (mSprites.Count > 0) spriteName = mSprites[0];
    }

    void Update()
    {
        // A zero or negative interval never advances, which keeps the loop below finite.
        if (!mPlaying || mSprites.Count == 0 || mIntervalSec <= 0f) return;
        // Several whole intervals can pass in one frame: an interval of 0.1 and a deltaTime of
        // 0.25 step twice and keep 0.05. In Once mode, reaching the last frame clears mPlaying and
        // ends the loop.
        for (mTime += Time.deltaTime; mTime >= mIntervalSec && mPlaying; mTime -= mIntervalSec)
        {
            if (mFrame + 1 < mSprites.Count) ++mFrame;
            else if (playStyle == PlayStyle.Loop) mFrame = 0;
            else mPlaying = false;
            spriteName = mSprites[mFrame];
        }
    }
}
