using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
 

#if UNITY_EDITOR
using UnityEditor;
#endif

public class FxStickMode
{
    public enum TStickMode
    {
        Spawn,                  //吸附在出生节点的一个无父子关系的节点上。（例如在角色位置生成了一个光源特效，用角色的Bone1作为参考，初始化的时候会跟着Bone1。后面Bone1移动的时候，不跟随Bone1，直接停留在初始化时的Bone1参考位置。如果跟随Bone1的旋转，则选择Spawn）
        UserBone,               //吸附在指定的有特效的belongBone上。
        UserBoneNoRotation,     //吸附在指定的有特效的belongBone上，但是只有位置跟随，旋转不跟随。
        Follow,
        FollowNoRotation,
        PartFollow,             //特效部分跟随，例如可能特效左侧跟随，右侧不跟随
        BoxColiderTop,          //一般用于掉血数字
        Unknown,
    }
    public TStickMode Mode;
    public string BoneName;
    public Vector3 Offset;

    public FxStickMode()
    {
    }

    public void Set(TStickMode m, string b, Vector3 v)
    {
        Mode = m;
        BoneName = b;
        Offset = v;
    }

    public void Clone(FxStickMode copy)
    {
        Mode = copy.Mode;
        BoneName = copy.BoneName;
        Offset = copy.Offset;
    }

    public void Reset()
    {
        Mode = TStickMode.Unknown;
        BoneName = string.Empty;
        Offset = Vector3.zero;
    }
}
/// <summary>
/// 此类用于客户端UI管理。在场景加载前加载UI，完成整个游戏生命周期的管理。
/// </summary>
public class GameUIManager : MonoBehaviour
{
	private static GameUIManager mInst;

	public GameObject uiRoot;
    public GameObject uiRoot3D;
	public GameObject uiCamera;
	public Transform uiTemplate;
	[DoNotToLua]
	public UIRoot uiRootComponent;
	public GameObject uiCamera3D;

	static bool iStreaming = true;
	//Window池
	public string asserUrl = string.Empty;
	Dictionary<int, StaticWindow> mUIStaticWindows = new Dictionary<int, StaticWindow>();
	Dictionary<int, StaticWindow> mLoadingWindow = new Dictionary<int, StaticWindow>();

    //窗口显示组列表，来自同一deltatime内的打开窗口列表
    static Dictionary<int, List<StaticWindow>> mWindowGroupShowList = new Dictionary<int, List<StaticWindow>>();

    //添加常量用于判断是否是同一组显示的窗口列表，窗口时间差大于这个时间为不同组
    public static float ShowWindowSameTimeLimit = 0.05f;

    Dictionary<int, List<UIExFrameASprite>> mCreateContentList = 
        new Dictionary<int, List<UIExFrameASprite>>();
    List<UIExFrameASprite> mTempSpriteList =
        new List<UIExFrameASprite>();
	GameObject uiPoolRoot;
	public Camera camera;
	public Camera camera3D;
	UICamera mUICamera;
	UICamera mUICamera3D;
	
	bool isOpenUiRoot3D = false;
	int mContentKey = 0;
	bool mCreatingUIPool;
	List<ExUIButton> mUIButtonPool = new List<ExUIButton>();
	List<UIExFrameASprite> mSpritePool = new List<UIExFrameASprite>();
	List<UILabel> mLabelPool = new List<UILabel>();

	public int UIPoolSize = 20;

	public int PreloadCachTime = 20; 
	public bool autoGC = true;

    //用于显示分组的自动生成计数器
    int WindowGroupKey = 0;

	/// <summary>
	/// 16:9
	/// </summary>
	const float iScreenWHP1 = 640;
	const float iScreenWHP2 = 960;
	/// <summary>
	/// 3:2
	/// </summary>
	const float iScreenHWP1 = 960;
	const float iScreenHWP2 = 1440;
	public float activeHeight
	{
		get
		{
			if(Screen.width/(Screen.height*1.0f)>1.5f)
			{
				var t = Screen.height >= iScreenWHP1 ? Screen.height <= iScreenWHP2 ? Screen.height : iScreenWHP2 : iScreenWHP1;
				if (Screen.dpi == 0f)
				{
					t = 640f;
				}
				else if (CommonProxy.GetDeviceScreenSize() < 7.2750f)
				{
					t = 640f;
				}

				return t;
			}
			else
			{
				var t = Screen.width >= iScreenHWP1 ? Screen.width <= iScreenHWP2 ? Screen.width : iScreenHWP2 : iScreenHWP1;
				if (Screen.dpi == 0f)
				{
					t = 1440f;
				}
				else if (CommonProxy.GetDeviceScreenSize() < 7.2750f)
				{
					t = 1440f;
				}
				return t/(Screen.width/(Screen.height*1.0f));
			}
			
		}
	}

	public static GameUIManager instance
	{
		get
		{
			return mInst;
		}
	}

	[DoNotToLua]
	public static void CreateInstance()
	{
		QLog.Log("GameUIManager Init");
		if (mInst == null)
		{
			iStreaming = true;

			var guiroot = GameObject.Find("GUI");
			var uitemplate = new GameObject("Template");

			if (guiroot == null)
			{
				guiroot = new GameObject("GUI");
			}
			GameObject.DontDestroyOnLoad(guiroot);
			GameObject.DontDestroyOnLoad(uitemplate);
			guiroot.transform.localPosition = new Vector3(-2000.0f, -2000.0f, 0);
			uitemplate.transform.parent = guiroot.transform;
			

			CreateUI(guiroot);
            mInst = guiroot.AddComponent<GameUIManager>();

            mInst.Init();
			mInst.uiTemplate = uitemplate.transform;
			mInst.AdptScreen();
		}
	}

	[DoNotToLua]
	public static void CreateUI(GameObject rot)
	{
		GameObject go = GameObject.Find("UI Root");
		if (go != null)
		{
			return;
		}

		var uipanel= NGUITools.CreateUI(false, CommonConst.UILayer);
		
		uipanel.transform.parent = rot.transform;
		uipanel.transform.localPosition = new Vector3(0, 0, 0);
		uipanel.depth = 2;
	}
    [DoNotToLua]
    public void Create3DUI()
    {
        isOpenUiRoot3D = true;

        var guiroot = GameObject.Find("GUI");

        if (guiroot == null)
        {
            guiroot = new GameObject("GUI");
        }

        var uipanel = NGUITools.CreateUI(true, CommonConst.UI3DLayer);
        uipanel.transform.parent = guiroot.transform;
        uipanel.transform.position = new Vector3(1000, 1000, 0);
        uipanel.depth = 1;

        Init3DRoot();
    }

    void Init3DRoot()
    {
        if (iStreaming)
        {

            uiRoot3D = GameObject.Find("UI Root (3D)");

            uiCamera3D = ObjectCommon.GetChild(uiRoot3D, "Camera", false);
            if (null != uiCamera3D)
            {
                mUICamera3D = uiCamera3D.GetComponent<UICamera>();

                Camera uicamera3D = uiCamera3D.GetComponent<Camera>();
                uicamera3D.clearFlags = CameraClearFlags.Depth;
                uicamera3D.cullingMask = (1 << CommonConst.UI3DLayer);
                uicamera3D.farClipPlane = 100f;
                uicamera3D.depth = 90f;

                camera3D = uicamera3D;
            }
        }
    }

	void AdptScreen()
	{
		if (uiRoot != null)
		{
			UIRoot r = uiRoot.GetComponent<UIRoot>();
			r.scalingStyle = UIRoot.Scaling.Constrained;
			r.manualWidth = 960;
			r.manualHeight = 640;
			r.fitWidth = false;
			r.fitHeight = false;
			if (Screen.width / (Screen.height * 1.0f) > 1.5f)
			{
				r.manualHeight = 640;
				r.fitHeight = true;
			}
			else
			{
				r.manualWidth = 960;
				r.fitWidth = true;
			}

            QLog.Log("Key Path:uiroot.scalingStyle={0} \t fitWidth={1} \t fitHeight:{2}\t", r.scalingStyle.ToString(), r.fitWidth, r.fitHeight);
            QLog.Log("Key Path:uiroot width={0}\tHeight ={1}", r.manualWidth, r.manualHeight);
		}
	}

	void Update()
	{
		UIDrawCall.UpdateDc();

		if (Time.frameCount % 15 != 0) return;

		if(!mCreatingUIPool && Time.frameCount > 60)
		{
			if (mUIButtonPool.Count < UIPoolSize ||
				mSpritePool.Count < UIPoolSize || mLabelPool.Count < UIPoolSize)
			{
				mCreatingUIPool = true;
				StartCoroutine(CreateUI());
			}
		}
	}

	IEnumerator CreateUI()
	{
		while (mUIButtonPool.Count < UIPoolSize ||
				mSpritePool.Count < UIPoolSize || mLabelPool.Count < UIPoolSize)
		{
			if (mUIButtonPool.Count < UIPoolSize)
			{
                for (int i = 0; i < 3; i++)
                {
                    var btn = ExUIButton.Create(uiPoolRoot);
				    mUIButtonPool.Add(btn);
                    btn.gameObject.layer = uiRoot.layer;
                    btn.gameObject.SetActive(false);
                }

			}
			if (mSpritePool.Count < UIPoolSize)
			{
                for (int i = 0; i < 3; i++)
                {
                    var sprite = UIExFrameASprite.Create("sprite", uiPoolRoot);
				    mSpritePool.Add(sprite);
                    sprite.gameObject.layer = uiRoot.layer;
                    sprite.gameObject.SetActive(false);
                }

			}
			if (mLabelPool.Count < UIPoolSize)
			{
                for (int i = 0; i < 3; i++)
                {
                    var lb = UILabel.Create(uiPoolRoot);
				    mLabelPool.Add(lb);
                    lb.gameObject.layer = uiRoot.layer;
                    lb.gameObject.SetActive(false);
                }

			}

			yield return null;
		}
		mCreatingUIPool = false;
	}

	ExUIButton GetButtonFromPool()
	{
		ExUIButton btn = null;
		if (mUIButtonPool.Count > 0)
		{
			btn = mUIButtonPool[0] as ExUIButton;
			btn.gameObject.SetActive(true);
			mUIButtonPool.RemoveAt(0);
		}

		return btn;
	}

	UIExFrameASprite GetSpriteFromPool()
	{
		UIExFrameASprite sprite = null;
		if (mSpritePool.Count > 0)
		{
			sprite = mSpritePool[0] as UIExFrameASprite;
			sprite.gameObject.SetActive(true);
			mSpritePool.RemoveAt(0);

		}

		return sprite;
	}

	UILabel GetLabelFromPool()
	{
		UILabel label = null;
		if (mLabelPool.Count > 0)
		{
			label = mLabelPool[0] as UILabel;
			label.gameObject.SetActive(true);
			mLabelPool.RemoveAt(0);
		}

		return label;
	}

	StaticWindow GetStaticWindow(int panelIndex)
	{
		if (mUIStaticWindows.ContainsKey(panelIndex))
			return mUIStaticWindows[panelIndex];

		return null;
	}

	void SetStaticWindow(string name, StaticWindow window)
	{
        if (mUIStaticWindows.ContainsKey(window.PanelIndex))
        {
            QLog.Log("[Key path: err happens!]Warning...........Show Panel may error {0}", window.LayoutName);
            mUIStaticWindows[window.PanelIndex].PanelBase = window.PanelBase;
        }
		else
		{
			mUIStaticWindows.Add(window.PanelIndex, window);
		}
	}

	void RemoveStaticWin(int panelIndex)
	{
		if(mUIStaticWindows == null)	{
			return;
		}

		if (mUIStaticWindows.ContainsKey(panelIndex))
		{
			mUIStaticWindows.Remove(panelIndex);
		}
	}
    [DoNotToLua]
    public class StaticWindow
    {
        public GameUIPanelBase PanelBase;
        public string LayoutName = string.Empty;
        public int PanelIndex = -1;
        //是否是活动状态
        public bool Active = true;
        //窗口组，从0开始的int
        public int WindowGroup = -1;
        public float ShowTime = -1;
        public LuaTable LuaTable;
        public float TimeOut;
        public bool LayoutReady = false;
        public bool PanelResourceReady = false;
        //是否正在加载状态
        public bool Loading = true;
        public GameObject OBJ;
        public bool ResourceInit = false;

        UIExFrameASprite[] sprites;
        UITexture[] textures;

        public bool AllResourceReady()
        {
            return LayoutReady && PanelResourceReady;
        }

        void InitWindowResource()
        {
            if (OBJ == null)
            {
                return;
            }
            ResourceInit = true;

            if (!Active)
            {
                
                GameUIManager.instance.ShowWindowPanel(PanelBase, false);
                return;
            }
            CommonProxy.Iflog(CommonProxy.debugUILog, "[key:Show Window] [{0,-30}][{1,-30}]time:{2:#0.000}", "InitWindowResource :", LayoutName, Time.realtimeSinceStartup);
            TweenAlpha.Begin(OBJ, 0f, 1f);


            if (sprites != null && sprites.Length > 0)
            {
                
                for (int i = 0; i < sprites.Length; i++)
                {
                    UIExFrameASprite sprite = sprites[i];
                    if(null != sprite && null == (sprite as UIExFrameASprite).atlas ){
                        (sprite as UIExFrameASprite).InitAtlas();
                        (sprite as UIExFrameASprite).CreatePanel();
                    }
                }
                
                
            }

            if (textures != null && textures.Length > 0)
            {
                for (int i = 0; i < textures.Length; i++)
                {
                    UITexture t = textures[i] as UITexture;
                    if(null != t && null == t.mainTexture ){
                        (t as UITexture).GetTexture();
                        (t as UITexture).CreatePanel();
                    }
                   
                }
            }

            PanelBase.OnDisplay();

            CommonProxy.Iflog(CommonProxy.debugUILog, "[key:Show Window] [{0,-30}][{1,-30}]time:{2:#0.000}", "InitWindowResource End:", LayoutName, Time.realtimeSinceStartup);
        }

        public void AllResourceReadyCallback()
        {
            if (!AllResourceReady())
            {
                return;
            }

            bool ready = true;
            if (GameUIManager.mWindowGroupShowList.ContainsKey(WindowGroup))
            {
                for (int i = 0, max = GameUIManager.mWindowGroupShowList[WindowGroup].Count; i < max; i++)
                {
                    StaticWindow s = GameUIManager.mWindowGroupShowList[WindowGroup][i];
                    if (s != null && !s.AllResourceReady())
                    {
                        ready = false;
                        break;
                    }
                }
            }

            if (!ready)
            {
                return;
            }
            if (GameUIManager.mWindowGroupShowList.ContainsKey(WindowGroup))
            {
                for (int i = 0, max = GameUIManager.mWindowGroupShowList[WindowGroup].Count; i < max; i++)
                {
                    StaticWindow s = GameUIManager.mWindowGroupShowList[WindowGroup][i];
                    if (s != null)
                    {
                        s.InitWindowResource();
                    }
                }
            }

            GameUIManager.mWindowGroupShowList.Remove(WindowGroup);
        }

        public void PanelResourceReadyCallback()
        {
            PanelResourceReady = true;
            AllResourceReadyCallback();
        }

        public void LayoutReadyCallback()
        {
            TweenAlpha.Begin(OBJ, 0f, 0f);
            LayoutReady = true;

            sprites = OBJ.GetComponentsInChildren<UIExFrameASprite>();

            for (int i = 0, max = sprites.Length; i < max; i++)
            {
                UIExFrameASprite s = sprites[i];
                if (s != null)
                {
                    s.dirty = false;
                }
            }

            textures = OBJ.GetComponentsInChildren<UITexture>();

            for (int i = 0, max = textures.Length; i < max; i++)
            {
                UITexture s = textures[i];
                if (s != null)
                {
                    s.dirty = false;
                }
            }

            AllResourceReadyCallback();
        }

        public void Clear()
        {
            if (LuaTable != null)
            {
                LuaTable.Dispose();
                LuaTable = null;
            }
            LayoutName = string.Empty;
            PanelBase = null;
        }
    }

	void Init()
	{
		ResCommon.instance.getButtonFromPool = GetButtonFromPool;
		ResCommon.instance.getSpriteFromPool = GetSpriteFromPool;
		ResCommon.instance.getLabelFromPool = GetLabelFromPool;
		if(iStreaming)
		{
			uiRoot = GameObject.Find("UI Root");
			uiCamera = ObjectCommon.GetChild(uiRoot, "Camera", false);
			uiRootComponent = uiRoot.GetComponent<UIRoot>();
			if (null != uiCamera)
			{
				mUICamera = uiCamera.GetComponent<UICamera>();

				Camera uicamera = uiCamera.GetComponent<Camera>();
				UIHelper.uiCamera = uicamera;
				uicamera.clearFlags = CameraClearFlags.Depth;
				uicamera.depth = 100f;
				uicamera.tag = "GuiCamera";
				uicamera.cullingMask = -1;
				uicamera.useOcclusionCulling = false;

				camera = uicamera;
			}

			uiPoolRoot = new GameObject("UIPoolRoot");
			uiPoolRoot.AddComponent<UIPanel>();
			uiPoolRoot.transform.parent = uiRoot.transform;
			uiPoolRoot.transform.localScale = Vector3.one;

			return;
		}

		
	}

    [DoNotToLua]
    public GameUIPanelBase GetWindow(int panelIndex)
    {

        StaticWindow v = GetStaticWindow(panelIndex);
        if (v == null)
        {
            return null;
        }

        return v.PanelBase;
    }

    [DoNotToLua]
    public void RemoveWindow(int panelIndex)
	{
        var window = GetWindow(panelIndex);
        if (window == null)
            return;
		var obj = window.gameObject;
		window.OnRemove();
		RemoveStaticWin(panelIndex);
        Destroy(window as GameUIPanelBase);
		Destroy(obj);
		UIResourceManager.instance.TryUnloadUIResouce(false);
	}

	/// <summary>
	/// 显示或关闭窗口，窗口不存在时开始加载
	/// </summary>
	/// <param name="tb">tb结构数据，{layout_name, panel_index, panel_time_out, ref_atlas, ref_icon}</param>
	/// <param name="active">true为显示，false为关闭</param>
	public void ShowWindow(LuaTable tb, bool active)
	{
		if (tb == null) 
		{
			return;
		}
		var layoutName = tb["layout_name"] as string;
		int panelIndex = int.Parse(tb["panel_index"].ToString());
		float timeOut = float.Parse(tb["panel_time_out"].ToString());
		UIResourceManager.instance.loadPanelRefAtlas = string.Empty;
		UIResourceManager.instance.loadPanelRefIcon = string.Empty;
		var refAtlas = tb["ref_atlas"] as string;
		var refIcon = tb["ref_icon"] as string;

		if (!string.IsNullOrEmpty(refAtlas))
			UIResourceManager.instance.loadPanelRefAtlas = refAtlas;

		if (!string.IsNullOrEmpty(refIcon))
			UIResourceManager.instance.loadPanelRefIcon = refIcon;

		GameUIPanelBase panel = GetWindow(panelIndex);


		if (mLoadingWindow.ContainsKey(panelIndex) && !active)
		{
			StaticWindow ss = mLoadingWindow[panelIndex];
			if (mWindowGroupShowList.ContainsKey(ss.WindowGroup))
			{
				mWindowGroupShowList[ss.WindowGroup].Remove(ss);
				if (mWindowGroupShowList[ss.WindowGroup].Count == 0)
				{
					mWindowGroupShowList.Remove(ss.WindowGroup);
				}
				else
				{
					StaticWindow first = mWindowGroupShowList[ss.WindowGroup][0];
					if (first != null)
					{
						first.AllResourceReadyCallback();
					}
				}
			}
			mLoadingWindow.Remove(panelIndex);
       
			return;
		}

        #region 用于显示
        if (panel != null && panel.gameObject !=null)
        {
           
            ShowWindowPanel(panel, active);
        }
        #endregion

        #region 用于开启
		else
		{
			StaticWindow pendingWindow = new StaticWindow();
			pendingWindow.LayoutName = layoutName;
			pendingWindow.LuaTable = tb;
			pendingWindow.PanelIndex = panelIndex;
			pendingWindow.Active = active;
			pendingWindow.LayoutReady = false;
			pendingWindow.ShowTime = Time.realtimeSinceStartup;
			pendingWindow.TimeOut = timeOut;

			if (mLoadingWindow.ContainsKey(pendingWindow.PanelIndex))
			{
				//已经加载，刷新状态
				var sw = mLoadingWindow[pendingWindow.PanelIndex];
				sw.Active = active;
				sw.TimeOut = timeOut;
				return;
			}

            //与当前组最后打开的窗口时间差在限制内则加入同一组
            if (mWindowGroupShowList.ContainsKey(WindowGroupKey)
                && mWindowGroupShowList[WindowGroupKey].Count > 0)
            {
                int index = mWindowGroupShowList[WindowGroupKey].Count - 1;
                StaticWindow last = mWindowGroupShowList[WindowGroupKey][index];
                if (last != null && (pendingWindow.ShowTime - last.ShowTime) < ShowWindowSameTimeLimit)
                {
                    mWindowGroupShowList[WindowGroupKey].Add(pendingWindow);
                    pendingWindow.WindowGroup = WindowGroupKey;
                }
            }

            if (pendingWindow.WindowGroup == -1)
            {

                WindowGroupKey++;
                pendingWindow.WindowGroup = WindowGroupKey;
                mWindowGroupShowList.Add(WindowGroupKey, new List<StaticWindow>());
                mWindowGroupShowList[WindowGroupKey].Add(pendingWindow);
            }

			mLoadingWindow.Add(pendingWindow.PanelIndex, pendingWindow);
			pendingWindow.PanelResourceReady = false;
			DownloadWindow(pendingWindow);
		} 
        #endregion
    }

	void ShowWindowPanel(GameUIPanelBase panel, bool active)
	{
		try{
			if (panel == null || panel.gameObject == null)
			{
				return;
			}
			if (!active)
			{
				panel.OnTweenWindowCloseEffect();
				RemoveWindow(panel.PanelIndex);
			}
			else
			{
				if (!panel.gameObject.activeInHierarchy)
				{
					panel.gameObject.SetActive(true);
				}
				panel.OnShow();
            }
		}
		catch(System.Exception e)
		{
            QLog.LogError("GameUIManager Exception: {0}", e.ToString());
		}
	}

	void DownloadWindow(StaticWindow window)
	{
		UIResourceManager.instance.LoadWindow(window);
	}

    [DoNotToLua]
    public void LoadWindowCallBack(GameObject windoObj, string windowName)
    {
        List<StaticWindow> windowList = new List<StaticWindow>();
        //收集所有正在等待此预设的窗口
        foreach (int key in mLoadingWindow.Keys)
        {
            if (mLoadingWindow[key].LayoutName == windowName)
            {
                windowList.Add(mLoadingWindow[key]);
            }
        }

        if (windowList.Count == 0 || windoObj == null)
        {
            windowList.Clear();
            if (windoObj != null)
            {
                Destroy(windoObj);
            }
            QLog.Log("[Key path: err happens!]Instantiate GameObject Error: Window[{0}] err:{1}", windowName, windowList.Count != 0 ? (windoObj == null ? "windoObj = null" : "unknown") : "windowList.Count=0");
            return;
        }

        if (windowList.Count > 0)
        {
            if (windowList.Count == 1)
            {
                mLoadingWindow.Remove(windowList[0].PanelIndex);
                InitWindow(windoObj, windowList[0]);
            }
            else
            {
                for (int i = 0; i < windowList.Count; i++)
                {
                    mLoadingWindow.Remove(windowList[i].PanelIndex);
                    StaticWindow window = windowList[i];
                    GameObject newGO = Instantiate(windoObj) as GameObject;
                    InitWindow(newGO, window);
                }
                GameObject.Destroy(windoObj);
            }
        }
    }

    private void InitWindow(GameObject windowObj, StaticWindow window)
    {
        if (windowObj == null)
        {
            QLog.Log("[Key path: err happens!] in int window {0} object is null", window.LayoutName);
            return;
        }
		windowObj.name = windowObj.name.Replace ("(Clone)", string.Empty);
        var w = windowObj.transform;
        if (!window.Active)
        {
            windowObj.SetActive(false);
        }

        windowObj.layer = uiRoot.layer;

        Vector3 pos = w.localPosition;
        Vector3 scale = w.localScale;
        Quaternion rotation = w.localRotation;

        w.parent = uiRoot.transform;
        w.localPosition = pos;
        w.localScale = scale;
        w.localRotation = rotation;
        //创建窗口
        GameUIPanelBase gameUIObj = windowObj.AddComponent(typeof(GameUIPanelBase)) as GameUIPanelBase;
        gameUIObj.mLuaTable = window.LuaTable as LuaTable;
        gameUIObj.PanelName = window.LayoutName;
        gameUIObj.PanelIndex = window.PanelIndex;
        gameUIObj.ShowTime = window.ShowTime;
        
        window.PanelBase = gameUIObj;
        window.Loading = false;
        window.OBJ = windowObj;
        SetStaticWindow(windowObj.name, window);
        if (gameUIObj != null)
        {
            gameUIObj.InitGameUIPanelBase();
            gameUIObj.OnShow();
        }
        
        window.LayoutReadyCallback();
    }
}

public class GameUIPanelBase : MonoBehaviour
{
    bool iLateCallbackExcute = false;
    private float mInstantiateTime = Time.time;
    private bool mDisplayed = false;
    private bool mNextDisplayed = false;
    int frameCount = 0;
    int dispayFrameCount = 0;
    public float InstantiateTime { get { return mInstantiateTime; } }

    private void LateUpdate()
    {
        if (!iLateCallbackExcute && (Time.frameCount - frameCount) > 1)
        {
            iLateCallbackExcute = true;
            CallMethod("__LateCallback");
        }
        if (mDisplayed && !mNextDisplayed && (Time.frameCount - dispayFrameCount) > 1)
        {
            CallMethod("__OnNextDisplay");
            mNextDisplayed = true;
        }
    }

    public void OnTweenWindowCloseEffect()
    {
        OnClose();
    }

    public void OnShow()
    {

        float ss = Time.realtimeSinceStartup;
        CallMethod("__OnShow");
        
    }

    public void OnRemove()
    {
		
        CallMethod("__OnRemove");
		mLuaTable.Dispose();
		mLuaTable = null;
    }

    public LuaTable mLuaTable;
    
    protected bool mIsDownloadWindow = true;
    public float ShowTime {get; set; }
    public string PanelName { get; set; }
    public int PanelIndex { get; set; }
    protected float mCloseTime = 0.0f;

    static string str_uiinput = "UIInput";
    static string str_uislider = "UISlider";
    static string str_uibutton = "ExUIButton";
    static string str_uisprite = "UIExFrameASprite";
    static string str_uitexture = "UITexture";
    static string str_uirichlabel = "UIRichlabel";
    static string str_uilabel = "UILabel";
    static string str_uiwidget = "UIWidget";
    static string str_uipanel = "UIPanel";


    public void InitParam<T>(ref List<object> paramlist,ref string tp) where T : Component
    {
        var ts = gameObject.GetComponentsInChildren<T>(true);
        for (int i = 0, max = ts.Length; i < max; i++)
        {
            T c = ts[i];
            //因为Component都是1对1，所以直接用名称判定即可
            string key = c.name;
            if (!paramlist.Contains(key))
            {
                paramlist.Add(key);
                paramlist.Add(c);
                paramlist.Add(tp);
            }
        }
    }

    public void InitGameUIPanelBase()
    {
        List<object> paramlist = new List<object>();
        paramlist.Add(gameObject);

        InitParam<UIInput>(ref paramlist,ref str_uiinput);
        InitParam<UISlider>(ref paramlist, ref str_uislider);
        InitParam<ExUIButton>(ref paramlist, ref str_uibutton);
        InitParam<UIExFrameASprite>(ref paramlist, ref str_uisprite);
        InitParam<UITexture>(ref paramlist, ref str_uitexture);
        InitParam<UIRichlabel>(ref paramlist, ref str_uirichlabel);
        InitParam<UILabel>(ref paramlist, ref str_uilabel);
        InitParam<UIWidget>(ref paramlist, ref str_uiwidget);
        InitParam<UIPanel>(ref paramlist, ref str_uipanel);

        LuaFunction function = null;
        object value = mLuaTable["__InitGameUIPanel"];
        if (value is LuaFunction)
        {
            function = (LuaFunction)value;
        }

        if (function == null)
        {
            return;
        }

        function.Call(paramlist.ToArray());
        frameCount = Time.frameCount;
    }

    public void OnDisplay()
    {
        CallMethod("__OnDisplay");
        mDisplayed = true;
        dispayFrameCount =  Time.frameCount;
    }




    public void OnClose()
    {
        CallMethod("__OnClose");
    }

    public void CallMethod(string name, params object[] go)
    {
        if (mLuaTable == null)
        {
            return;
        }

        LuaFunction function = null;
        object value = mLuaTable[name];
        if (value is LuaFunction)
        {
            function = (LuaFunction)value;
        }

        if (function == null)
        {
            return;
        }

        function.Call(go);
    }
}
