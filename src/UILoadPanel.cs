/*
 * Builds and runs the loading screen shown while game resources update, and the update prompts
 * shown on top of it. OpenView reads a shared asset bundle from streaming assets, registers its
 * shaders, runs the loading Lua script and builds the background, logo, tip strip and progress bar
 * under the UI root. After that, Init adds the status label and starts the effects. Later calls
 * use the bundle and `_panelRoot`, so OpenView must run first. SetProcess stores a target
 * fraction, Update moves the slider toward it frame by frame, and Destroy tears the widgets down
 * and unloads the bundle.
 */
using UnityEngine;
using System;
using LitJson;
using System.IO;

//资源更新界面
public class UILoadPanel : MonoBehaviour
{
    /// <summary>
    /// Singleton holder. Awake also sets it, so whichever component awakes last becomes the
    /// instance.
    /// </summary>
    private static UILoadPanel _inst;
    private UITexture _backgroundTexture;
    private UITexture _logoTexture;
    private UITexture _updateButtonBg;
    private UITexture _updateButtonCancelBg;
    private UITexture _confirmUpdateButtonBg;
    private UITexture _cancelUpdateButtonBg;
    private UISlider _processbar;
    private GameObject _effectLoading01;
    private GameObject _effectLoading02;
    private UIButton _forceUpdateButton;
    private UIButton _forceUpdateCancelButton;
    private UIButton _confirmUpdateButton;
    private UIButton _cancelUpdateButton;
    private UILabel _tipsLabel;
    private UILabel _processLabel;
    private UILabel _processPercentLabel;
    private UILabel _updateButtonLabel;
    private UILabel _updateButtonCancelLabel;

    private UILabel _confirmUpdateLabel;

    private UILabel _cancelUpdateLabel;
    private UITexture _loadCircle;
    private UIPanel _panelRoot;
    /// <summary>
    /// Set to true only at the end of a LoadView run with no exception.
    /// </summary>
    public bool IsShowComplete = false;
    /// <summary>
    /// Set by Update once the slider reaches 1, which stops further stepping. ResetProcessbar
    /// clears it.
    /// </summary>
    public bool IsProcessEnd = false;

    /// <summary>
    /// Target fraction from SetProcess. Update moves the slider toward it instead of jumping
    /// straight to it.
    /// </summary>
    private float _percentage;
    /// <summary>
    /// Seconds gathered since the last slider step. A step happens only after more than 0.05 s has
    /// passed.
    /// </summary>
    private float _processTime = 0;

    /// <summary>
    /// Source of the shaders, textures and effect prefabs for every widget built here. It is loaded
    /// in OpenView and unloaded in Destroy.
    /// </summary>
    private AssetBundle _assetbundle;
    private AssetBundle _bgAssetbundle;
    private AssetBundle _logoAssetbundle;


    private UIPanel _tipsPanel;
    private UITexture _tipsPanelBg;
    private UILabel _tipsContentLabel;
    private UITexture _tipsPanelTitle;
    private UITexture _tipsPanelTitleBg;


    private UIPanel _simpleTipsPanel;
    private UITexture _simpleTipsBg;
    private UILabel _simpleTipsLabel;

    private UITexture _noGameTipsBg;
    private UILabel _noGameTipsLabel;
    /// <summary>
    /// Bottom tip text read from `loading_bg_tips`. When it stays empty, the tip strip is not
    /// built.
    /// </summary>
    public string m_tip = string.Empty;

    /// <summary>
    /// Stored only on the first ShowConfirmUpdateButton call, because later calls skip the build
    /// block that assigns it.
    /// </summary>
    private Action<bool> _confirmUpdateCallback;

    public delegate void ProcessEndCallback();

    private UITexture _bottomLightBg;

    /// <summary>
    /// If no instance exists, this creates a GameObject that survives scene loads. AddComponent
    /// runs Awake, which already sets `_inst` before the assignment here.
    /// </summary>
    public static UILoadPanel Instance
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("UILoadPanel");
                DontDestroyOnLoad(go);
                _inst = go.AddComponent<UILoadPanel>();
            }
            return _inst;
        }
    }

    void Awake()
    {
        _inst = this;
    }

    public void OpenView()
    {
        // Reads the bundle bytes synchronously. Every later `_assetbundle.Load` in this class
        // depends on this call having run.
        _assetbundle = AssetBundle.CreateFromMemoryImmediate(FileHelperEx.Instance.ReadAllBytesInStreamingAsset("platform/loading_common.unity3d"));
        LoadView();
    }

    /// <summary>
    /// A single outer try wraps everything. On any exception only the message is logged,
    /// `IsShowComplete` stays false, and the panel may be left half built.
    /// </summary>
    private void LoadView()
    {
        try
        {
            
            // Shaders are registered with ShaderManager before any widget that might use them is
            // created. A missing asset casts to null.
            Singleton<ShaderManager>.Instance.AddShader(_assetbundle.Load("Text", typeof(Shader)) as Shader);
            Singleton<ShaderManager>.Instance.AddShader(_assetbundle.Load("Transparent Colored", typeof(Shader)) as Shader);
            Singleton<ShaderManager>.Instance.AddShader(_assetbundle.Load("ParticlesAdditive", typeof(Shader)) as Shader);
            Singleton<ShaderManager>.Instance.AddShader(_assetbundle.Load("Transparent_Colored_ETC_Alpha_using_R_channel", typeof(Shader)) as Shader);
            string luaText = "";
            // Tries the `misc/loading.lua` copy read through ReadAllText first. Any exception,
            // whether in reading or in executing, falls back to the streaming-assets copy, and a
            // failure there goes to the outer catch.
            try
            {
                luaText = FileHelperEx.Instance.ReadAllText("misc/loading.lua");
                Singleton<LuaScriptMgr>.Instance.DoString(luaText);
            }
            catch (Exception)
            {
                QLog.Log("[KeyPath] Read loading.lua error, reloading from streamingassets");
                luaText = FileHelperEx.Instance.ReadAllTextInStreamingAsset("misc/loading.lua");
                Singleton<LuaScriptMgr>.Instance.DoString(luaText);
            }
            // Runs after the script, because ReadLoadingModuleString looks up the `LoadingModule`
            // Lua table. If the key is missing, `m_tip` keeps its empty value.
            this.ReadLoadingModuleString("loading_bg_tips", ref m_tip);
            
            // The root panel hangs under the game UI root, and every later screen widget except
            // the tips dialog is parented below it.
            _panelRoot = NGUITools.AddChild<UIPanel>(GameUIManager.instance.uiRoot);
            _panelRoot.name = "LoadingPanel";         
            _backgroundTexture = NGUITools.AddChild<UITexture>(_panelRoot.gameObject);
            _backgroundTexture.mainTexture = Util.GetPlatformBundleTexture("platform/loading_bg.unity3d", "loading_bg");

            //背景图填充整个屏幕
            _backgroundTexture.anchorType = UIRect.AnchorType.BottomLeft;
            // With a UI root, the background is a fixed 1280x720 texture centred at the origin and
            // scaled evenly. Without one, it is anchored to the panel on all four sides instead.
            if (GameUIManager.instance.uiRoot != null)
            {
                var uiScript = GameUIManager.instance.uiRoot.GetComponent<UIRoot>();
                _backgroundTexture.anchorType = UIRect.AnchorType.Unified;
                _backgroundTexture.height = 720;
                _backgroundTexture.width = 1280;
                float fWidth = 1.0f;
                // Worked example of the scale: on a 1920x1080 screen, 1.5 × 1080 / 1920 = 0.84375.
                // On 2400x1080 it is 0.675, so wider screens shrink the image.
                if (uiScript.fitWidth)
                {
                    //UIRoot默认配置是动态分辨率，要适配宽度
                    fWidth *= (1.5f * NGUITools.screenSize.y) / NGUITools.screenSize.x;
                }

                _backgroundTexture.transform.localPosition = Vector3.zero;
                _backgroundTexture.transform.localScale = new Vector3(fWidth, fWidth, 1f);
            }
            else
            {
                //锚点设置为自身的锚点
                _backgroundTexture.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                _backgroundTexture.leftAnchor.target = _panelRoot.gameObject.transform;
                _backgroundTexture.rightAnchor.target = _panelRoot.gameObject.transform;
                _backgroundTexture.topAnchor.target = _panelRoot.gameObject.transform;
                _backgroundTexture.bottomAnchor.target = _panelRoot.gameObject.transform;
            }

            // The logo is a child of the background, so it inherits the background's scale from
            // above and sits at (230, 180) in its space.
            if (!ClientInfo.bNoLoadingLogo)
            {

                _logoTexture = NGUITools.AddChild<UITexture>(_backgroundTexture.gameObject);
                _logoTexture.mainTexture = Util.GetPlatformBundleTexture("platform/loading_logo.unity3d", "loading_logo");
                _logoTexture.width = 220;
                _logoTexture.height = 145;
                _logoTexture.transform.localPosition = new Vector3(230, 180, 0);
            }
            if (!string.IsNullOrEmpty(m_tip))
            {
                // The inner try means a failure in building the tip strip is only logged, and the
                // progress bar is still built.
                try
                {


                    _noGameTipsBg = NGUITools.AddChild<UITexture>(_panelRoot.gameObject);
                    _noGameTipsBg.mainTexture = Util.GetPlatformBundleTexture("platform/no_game_tips_bk.unity3d", "no_game_tips_bk");
                    _noGameTipsBg.type = UIBasicSprite.Type.Tiled;
                    _noGameTipsBg.width = 926;
                    _noGameTipsBg.height = 18;
                    _noGameTipsBg.color = Color.black;
                    _noGameTipsBg.gameObject.transform.localPosition = new Vector3(-10, -305, 0);

                    // The label is a child of the dark strip and resizes freely to fit the tip
                    // text.
                    _noGameTipsLabel = UILabel.Create(_noGameTipsBg.gameObject, string.Empty, 16);
                    _noGameTipsLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                    _noGameTipsLabel.effectStyle = UILabel.Effect.Outline;
                    _noGameTipsLabel.width = 926;
                    _noGameTipsLabel.height = 18;
                    _noGameTipsLabel.name = "noGameTipsLabel";
                    _noGameTipsLabel.text = m_tip;
                }
                catch (Exception e)
                {
                    QLog.LogError("Error {0}", e);
                }


            }
            // Builds the bar and its labels. The outlined status label and the effects are added
            // later by Init.
            ShowProcessBar();
            _panelRoot.Refresh();
            IsShowComplete = true;

        }
        catch (Exception e)
        {
            QLog.Log("Load Update Resources Failed: {0}", e.Message);
        }

    }

    /// <summary>
    /// Needs `_panelRoot` from LoadView. It shows the native spinner, loops the loading music and
    /// creates the status label at y = -205.
    /// </summary>
    public void Init()
    {
        ShowLoadCircle(true);
        soundManager.GetInstance().PlayBGMusic("scene/loadingmusic", true);

        _tipsLabel = UILabel.Create(_panelRoot.gameObject,string.Empty, 18);
        _tipsLabel.transform.localPosition = new Vector3(0, -205, 0);
        _tipsLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        _tipsLabel.effectStyle = UILabel.Effect.Outline;
        _tipsLabel.width = 926;
        _tipsLabel.height = 38;
        string tip = "更新中...";
        // The built-in text is only a fallback, and the Lua value replaces it when present.
        this.ReadLoadingModuleString("loading_tips_defalut",ref tip);
        _tipsLabel.text = string.Format("[b]{0}", tip);  
        
        bool isDebug = false;
        ClientInfo.ReadConfigBool("EngineModule.update_debug_mode",ref isDebug);
        // The two effects are created hidden in ShowProcessBar and only shown from this point.
        this.ShowLoadingEffect();
    }
    /// <summary>
    /// Builds a UISlider from a 680x20 tiled background and a 658x8 tiled foreground. Its thumb is
    /// an empty widget that carries the two loading effects, so the effects ride along the fill
    /// edge.
    /// </summary>
    private void ShowProcessBar()
    {
        _processbar = NGUITools.AddChild<UISlider>(_panelRoot.gameObject);
        _processbar.transform.localPosition = new Vector3(0, -265, 0);
        UITexture processbarBg = NGUITools.AddChild<UITexture>(_processbar.gameObject);
        UITexture processbarFg = NGUITools.AddChild<UITexture>(_processbar.gameObject);
        processbarBg.mainTexture = _assetbundle.Load("process_bg", typeof(Texture)) as Texture;
        processbarFg.mainTexture = _assetbundle.Load("process_fg", typeof(Texture)) as Texture;


        _processbar.foregroundWidget = processbarFg;
        _processbar.backgroundWidget = processbarBg;
        processbarFg.type = UIBasicSprite.Type.Tiled; //拉伸模式       
        processbarFg.width = 658;
        processbarFg.height = 8;
        processbarFg.transform.localPosition = new Vector3(0, 0, 0);
        // Both bar textures use depth 2. The percent label uses 3 and the effects 4, so those draw
        // over the bar.
        processbarFg.depth = 2;


        processbarBg.type = UIBasicSprite.Type.Tiled; //拉伸模式
        processbarBg.width = 680;
        processbarBg.height = 20;
        processbarBg.transform.localPosition = new Vector3(-1, 0, 0);
        processbarBg.depth = 2;

        UIWidget arrowOfProcessbar = NGUITools.AddChild<UIWidget>(_processbar.gameObject);
        _effectLoading01 = Instantiate(_assetbundle.Load("loading01")) as GameObject;
        _effectLoading02 = Instantiate(_assetbundle.Load("loading02")) as GameObject;
        _effectLoading01.transform.parent = arrowOfProcessbar.transform;
        _effectLoading02.transform.parent = arrowOfProcessbar.transform;
        _effectLoading01.transform.localPosition = new Vector3(0, 0, 0);
        _effectLoading02.transform.localPosition = new Vector3(0, 0, 0);
        UIDepthHelper DepthHelper1 = _effectLoading01.AddComponent<UIDepthHelper>();
        UIDepthHelper DepthHelper2 = _effectLoading02.AddComponent<UIDepthHelper>();
        DepthHelper1.depth = 4;
        DepthHelper2.depth = 4;
        _effectLoading01.SetActive(false);
        _effectLoading02.SetActive(false);
        // Making the effect holder the thumb lets the slider reposition it whenever `value`
        // changes.
        _processbar.thumb = arrowOfProcessbar.transform;
        // Starts at 0.01 rather than 0; ResetProcessbar returns to the same value.
        _processbar.value = 0.01f;
        _processPercentLabel = UILabel.Create(_processbar.gameObject,string.Empty, 14);
        _processPercentLabel.overflowMethod = UILabel.Overflow.ClampContent;
        _processPercentLabel.effectStyle = UILabel.Effect.DropShadow;
        _processPercentLabel.color = new Color(0.6862745f, 0.92941177f, 1, 1);
        // `P0` prints a whole-number percentage, so 0.37 shows as 37 percent (the spacing depends
        // on the current culture).
        _processPercentLabel.text = string.Format("[b]{0:P0}", 0);
        _processPercentLabel.depth = 3;
        _processLabel = UILabel.Create(_panelRoot.gameObject,string.Empty, 14);
        _processLabel.transform.localPosition = new Vector3(0, -288, 0);
        _processLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        _processLabel.effectStyle = UILabel.Effect.DropShadow;
        _processLabel.color = new Color(0.6862745f, 0.92941177f, 1, 1);
        _processLabel.width = 408;
        _processLabel.height = 24;

        // Fallback caption, replaced by the Lua string when it exists.
        string load_process = "总进度";
        this.ReadLoadingModuleString("loading_CURRENT_LOAING_PROCCESS", ref load_process);
        _processLabel.text = string.Format("[b]{0}", load_process);

        // A glow strip placed at y = -268, close to the bar at -265.
        _bottomLightBg = NGUITools.AddChild<UITexture>(_panelRoot.gameObject);
        _bottomLightBg.mainTexture = _assetbundle.Load("bottom_light", typeof(Texture)) as Texture;
        _bottomLightBg.transform.localPosition = new Vector3(0, -268, 0);
        _bottomLightBg.type = UIBasicSprite.Type.Simple;
        _bottomLightBg.width = 776;
        _bottomLightBg.height = 44;

    }

    private void ShowLoadingEffect()
    {
        if (null != _effectLoading01)
        {
            _effectLoading01.SetActive(true);
        }
        if (null != _effectLoading02)
        {
            _effectLoading02.SetActive(true);
        }   
    }



    /// <summary>
    /// Only switches the native progress indicator on or off and touches no widget of this panel.
    /// </summary>
    public void ShowLoadCircle(bool isShow)
    {
        if (isShow)
        {
            Unity3DHelper.showProgress("Loading...");
        }
        else
        {
            Unity3DHelper.closeProgress();
        }
    }


    /// <summary>
    /// Hands the prompt to a native alert through `ClientInfo.ReadLoadingModuleString`, not this
    /// class's own reader. The force flag picks which message key and fallback are used, and the
    /// update URL is passed along.
    /// </summary>
    public void popUpdateAlertView(bool isForce)
    {
        string title = string.Empty;
        ClientInfo.ReadLoadingModuleString("update_title", ref title);
        string confirm = "确定";
        ClientInfo.ReadLoadingModuleString("confirm", ref confirm);
        string cancel = "取消";
        ClientInfo.ReadLoadingModuleString("cancel", ref cancel);
        string content = string.Empty;
        if (isForce)
        {
            content = "当前客户端版本过低，请先更新客户端";
            ClientInfo.ReadLoadingModuleString("force_update", ref content);
        }
        else
        {
            content = "发现客户端最新版本，游戏更流畅，更新到最新客户端版本";
            ClientInfo.ReadLoadingModuleString("remind_update", ref content);
        }

       
        
        Unity3DHelper.popUpdateAlertView(title, content, confirm, cancel, ClientInfo.forceUpdateUrl);

    }

    /// <summary>
    /// The dialog is created lazily on the first call under `_panelRoot` and reused afterwards.
    /// Each call only swaps the text, resizes the backing and enables the panel.
    /// </summary>
    public void ShowSimpleTipsPanel(string text)
    {
        if (null == _simpleTipsPanel)
        {
            _simpleTipsPanel = NGUITools.AddChild<UIPanel>(_panelRoot.gameObject);
            _simpleTipsPanel.depth = 1;

            _simpleTipsBg = NGUITools.AddChild<UITexture>(_simpleTipsPanel.gameObject);
            _simpleTipsBg.mainTexture = _assetbundle.Load("black", typeof(Texture)) as Texture;
            _simpleTipsBg.type = UIBasicSprite.Type.Tiled;
            _simpleTipsBg.alpha = 0.5f;
            _simpleTipsLabel = UILabel.Create(_simpleTipsPanel.gameObject,string.Empty, 30);
            _simpleTipsLabel.alignment = NGUIText.Alignment.Automatic;
        }
        _simpleTipsLabel.text = string.Format("{0}", text);

        // The backing is sized from the label after the new text is set, plus 80 by 50 of padding.
        // For example, a 200x36 label gets a 280x86 backing.
        _simpleTipsBg.width = _simpleTipsLabel.width + 80;
        _simpleTipsBg.height = _simpleTipsLabel.height + 50;
        _simpleTipsPanel.enabled = true;
    }

    /// <summary>
    /// Disables the panel instead of destroying it, so the next ShowSimpleTipsPanel reuses the same
    /// widgets.
    /// </summary>
    public void CloseSimpletipsPanel()
    {
        if (null != _simpleTipsPanel)
        {
            _simpleTipsPanel.enabled = false;
        }
    }

    /// <summary>
    /// Builds the shared dialog frame once and afterwards only toggles it. Both update prompts add
    /// their buttons to this same panel.
    /// </summary>
    public void ShowTipsPanel(bool isShow)
    {
        if (_tipsPanel == null)
        {
            //选择框
            _tipsPanel = NGUITools.AddChild<UIPanel>(GameUIManager.instance.uiRoot);
            // Parented to the UI root rather than `_panelRoot`, with a high depth so it draws over
            // the loading screen. Hiding or destroying `_panelRoot` therefore leaves it in place.
            _tipsPanel.depth = 50004;
            _tipsPanelBg = NGUITools.AddChild<UITexture>(_tipsPanel.gameObject);
            _tipsPanelBg.mainTexture = _assetbundle.Load("tips_bg", typeof(Texture)) as Texture;
            _tipsPanelBg.type = UIBasicSprite.Type.Sliced;
            // The sliced border keeps the frame corners unstretched when the frame is resized to
            // 500x300.
            _tipsPanelBg.border = new Vector4(30, 60, 30, 60);
            _tipsPanelBg.width = 500;
            _tipsPanelBg.height = 300;

            _tipsContentLabel = UILabel.Create(_tipsPanel.gameObject,string.Empty, 30);
            _tipsContentLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            _tipsContentLabel.alignment = NGUIText.Alignment.Center;
            _tipsContentLabel.width = 400;
            _tipsContentLabel.height = 120;
            _tipsContentLabel.transform.localPosition = new Vector3(0, 70);

            _tipsPanelTitleBg = NGUITools.AddChild<UITexture>(_tipsPanel.gameObject);
            _tipsPanelTitleBg.mainTexture = _assetbundle.Load("title_bg", typeof(Texture)) as Texture;
            _tipsPanelTitleBg.width = 357;
            _tipsPanelTitleBg.height = 84;
            _tipsPanelTitleBg.transform.localPosition = new Vector3(0, 192);
            _tipsPanelTitle = NGUITools.AddChild<UITexture>(_tipsPanelTitleBg.gameObject);
            _tipsPanelTitle.mainTexture = _assetbundle.Load("title", typeof(Texture)) as Texture;
            _tipsPanelTitle.width = 102;
            _tipsPanelTitle.height = 33;
            _tipsPanelTitle.transform.localPosition = new Vector3(0, -15);
        }
        _tipsPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Buttons are built only on the first call, so `isForce` shapes the layout only then. Later
    /// calls just show or hide the dialog.
    /// </summary>
    public void ShowForceUpdateButton(bool isShow, bool isForce)
    {
        ShowTipsPanel(isShow);
        if (_forceUpdateButton == null)
        {
            _forceUpdateButton = NGUITools.AddChild<UIButton>(_tipsPanel.gameObject);
            _updateButtonBg = NGUITools.AddChild<UITexture>(_forceUpdateButton.gameObject);
            _updateButtonBg.mainTexture = _assetbundle.Load("ensure", typeof(Texture)) as Texture;
            NGUITools.AddWidgetCollider(_updateButtonBg.gameObject);
            UIEventListener listener = _updateButtonBg.gameObject.AddComponent<UIEventListener>();
            // The click is caught on the background texture, which gets the collider. Clicking
            // opens the update URL and leaves the dialog open.
            listener.onClick = delegate { ForceUpdate(); };
            string btnTitle = "点击下载";
            ReadLoadingModuleString("update_version", ref btnTitle);
            _updateButtonLabel = UILabel.Create(_updateButtonBg.gameObject,string.Empty, 20);
            _updateButtonLabel.SetAnchor(_updateButtonBg.transform);
            _updateButtonLabel.text = btnTitle;
            _updateButtonLabel.fontStyle = FontStyle.Bold;
            _updateButtonLabel.depth = 4;
            _updateButtonBg.width = 160;
            _updateButtonBg.height = 70;
            _updateButtonBg.depth = 3;

            string content;

            // In force mode there is a single centred button and no way to dismiss the dialog.
            // Otherwise the confirm button moves to x = 100 and a cancel button at x = -100 only
            // hides the dialog.
            if (isForce)
            {
                content = string.Format("[b][483b20]{0}","当前客户端版本过低，请先更新客户端");
                ReadLoadingModuleString("force_update",ref content); 
                _updateButtonBg.transform.localPosition = new Vector3(0, -80, 0);
            }
            else
            {
                content = string.Format("[b][483b20]{0}","发现客户端最新版本，游戏更流畅，更新到最新客户端版本");
                ReadLoadingModuleString("remind_update",ref content); 
                _updateButtonBg.transform.localPosition = new Vector3(100, -80, 0);
                _forceUpdateCancelButton = NGUITools.AddChild<UIButton>(_tipsPanel.gameObject);
                _updateButtonCancelBg = NGUITools.AddChild<UITexture>(_forceUpdateCancelButton.gameObject);
                _updateButtonCancelBg.mainTexture = _assetbundle.Load("cancel", typeof(Texture)) as Texture;
                _updateButtonCancelBg.transform.localPosition = new Vector3(-100, -80, 0);
                NGUITools.AddWidgetCollider(_updateButtonCancelBg.gameObject);
                UIEventListener cancelListener = _updateButtonCancelBg.gameObject.AddComponent<UIEventListener>();
                cancelListener.onClick = delegate { _tipsPanel.gameObject.SetActive(false); };
                string cancelBtnTitle = "取 消";
                ReadLoadingModuleString("cancel", ref cancelBtnTitle);
                _updateButtonCancelLabel = UILabel.Create(_updateButtonCancelBg.gameObject,string.Empty, 20);
                _updateButtonCancelLabel.SetAnchor(_updateButtonCancelBg.transform);
                _updateButtonCancelLabel.text = cancelBtnTitle;
                _updateButtonCancelLabel.fontStyle = FontStyle.Bold;
                _updateButtonCancelLabel.depth = 4;
                _updateButtonCancelBg.width = 160;
                _updateButtonCancelBg.height = 70;
                _updateButtonCancelBg.depth = 3;
            }
            // Both branches wrap the text in the same bold colour markup before it is shown.
            _tipsContentLabel.text = string.Format("[b][483b20]{0}", content);

        }
    }

    /// <summary>
    /// Builds a confirm/cancel prompt about downloading without Wi‑Fi. Each button hides the dialog
    /// and then passes true or false to the stored callback.
    /// </summary>
    public void ShowConfirmUpdateButton(bool isShow, int size, Action<bool> callback)
    {
        ShowTipsPanel(isShow);
        if (_confirmUpdateButton == null)
        {
            _confirmUpdateCallback = callback;
            _confirmUpdateButton = NGUITools.AddChild<UIButton>(_tipsPanel.gameObject);
            _confirmUpdateButtonBg = NGUITools.AddChild<UITexture>(_confirmUpdateButton.gameObject);
            _confirmUpdateButtonBg.mainTexture = _assetbundle.Load("ensure", typeof(Texture)) as Texture;
            _confirmUpdateButtonBg.width = 150;
            _confirmUpdateButtonBg.height = 60;
            // Confirm sits on the left here (x = -100), mirrored from the force dialog where
            // confirm is on the right.
            _confirmUpdateButtonBg.transform.localPosition = new Vector3(-100, -80, 0);
            _confirmUpdateButtonBg.depth = 3;
            NGUITools.AddWidgetCollider(_confirmUpdateButtonBg.gameObject);
            UIEventListener listener = _confirmUpdateButtonBg.gameObject.AddComponent<UIEventListener>();
            listener.onClick = delegate
            {
                _tipsPanel.gameObject.SetActive(false);
                ContinueUpdate(true);
            };
            string updateBtnTitle = "确 定";
            ReadLoadingModuleString("confirm_update", ref updateBtnTitle);
            _confirmUpdateLabel = UILabel.Create(_confirmUpdateButtonBg.gameObject,string.Empty, 20);
            _confirmUpdateLabel.SetAnchor(_confirmUpdateButtonBg.transform);
            _confirmUpdateLabel.text = string.Format("[b]{0}", updateBtnTitle);
            _cancelUpdateButton = NGUITools.AddChild<UIButton>(_tipsPanel.gameObject);
            _cancelUpdateButtonBg = NGUITools.AddChild<UITexture>(_cancelUpdateButton.gameObject);
            _cancelUpdateButtonBg.mainTexture = _assetbundle.Load("cancel", typeof(Texture)) as Texture;
            _cancelUpdateButtonBg.width = 150;
            _cancelUpdateButtonBg.height = 60;

            _cancelUpdateButtonBg.transform.localPosition = new Vector3(100, -80, 0);
            _cancelUpdateButtonBg.depth = 3;
            NGUITools.AddWidgetCollider(_cancelUpdateButtonBg.gameObject);
            UIEventListener cancelListener = _cancelUpdateButtonBg.gameObject.AddComponent<UIEventListener>();
            cancelListener.onClick = delegate
            {
                _tipsPanel.gameObject.SetActive(false);
                ContinueUpdate(false);
            };
            string cancelBtnTitle = "取 消";
            ReadLoadingModuleString("cancel_update", ref cancelBtnTitle);
            _cancelUpdateLabel = UILabel.Create(_cancelUpdateButtonBg.gameObject,string.Empty, 20);
            _cancelUpdateLabel.SetAnchor(_cancelUpdateButtonBg.transform);
            _cancelUpdateLabel.text = string.Format("[b]{0}", cancelBtnTitle);

  
            string tips_update_title = "更新";

            ReadLoadingModuleString("tips_update_title",ref tips_update_title);
            
            string tips_update_content1 = "你当前未使用Wifi，是否使用手机流量下载资源? (约";

            ReadLoadingModuleString("tips_update_content1",ref tips_update_content1);

            string tips_update_content2 = "MB)";
            ReadLoadingModuleString("tips_update_content2",ref tips_update_content2);
            // `size` is in bytes and is shown as megabytes with two decimals. For example,
            // 52428800 gives 50.00 between the two configured text pieces.
            _tipsContentLabel.text = string.Format("[b][483b20]{0}{1:N2}{2}", tips_update_content1, size / 1024f / 1024f, tips_update_content2);

        }
    }

    /// <summary>
    /// Writes to the caption under the bar. It does nothing before ShowProcessBar has created that
    /// label.
    /// </summary>
    public void ShowUpdateTips(string tips)
    {
        if (_processLabel != null)
        {
            _processLabel.text = string.Format("[b]{0}", tips);
        }
    }

    private void ForceUpdate()
    {
        Application.OpenURL(ClientInfo.forceUpdateUrl);
    }

    /// <summary>
    /// Calls the callback kept from the first ShowConfirmUpdateButton call.
    /// </summary>
    private void ContinueUpdate(bool isUpdate)
    {
        _confirmUpdateCallback(isUpdate);
    }

    /// <summary>
    /// Writes to the status label above the bar, which exists only after Init.
    /// </summary>
    public void ShowTips(string tips)    
    {
        if (_tipsLabel != null)
            _tipsLabel.text = string.Format("[b]{0}", tips);
    }

    /// <summary>
    /// Only records the target, and only once the bar exists. A value above 1 is stored, but Update
    /// ignores it and the bar stops where it is.
    /// </summary>
    public void SetProcess(float percent)
    {
        if (_processbar != null)
        {
            _percentage = percent;
        }
    }
    
    /// <summary>
    /// Steps at most once per 0.05 s: by 0.05 while the gap is larger than that, then by 0.01, then
    /// it snaps. For example, 0.40 toward 0.43 goes 0.41, 0.42 and then snaps to 0.43.
    /// </summary>
    void Update()
    {
        if (_processbar == null || IsProcessEnd)
        {
            return;
        }
        _processTime += Time.deltaTime;
        // The `_percentage <= 1.0f` check is why targets above 1 never move the bar.
        if (_processbar.value < _percentage && _percentage <= 1.0f && _processTime > 0.05f)
        {
            if (_processbar.value + 0.05f < _percentage)
            {
                _processbar.value += 0.05f;
                _processTime = 0;
            }
            else if (_processbar.value + 0.01f < _percentage)
            {
                _processbar.value += 0.01f;
                _processTime = 0;
            }
            else
            {
                _processbar.value = _percentage;
                _processTime = 0f;
            }
            _processPercentLabel.text = string.Format("[b]{0:P0}", _processbar.value);
        }
        // Reaching exactly 1 requires a target of 1.0, reached through the final snap. Until then
        // the method returns every frame.
        if (_processbar.value < 1.0f)
        {
            return;
        }
        QLog.Log("[KeyPath] Loading Process 100% Finish!");
        // After this, the early return stops all stepping until ResetProcessbar clears the flag.
        IsProcessEnd = true;
        
    }

    /// <summary>
    /// Puts the bar back to its starting sliver with a zero target and clears `IsProcessEnd`, so
    /// Update steps again from the start.
    /// </summary>
    public void ResetProcessbar()
    {
        if (_processbar != null)
        {
            _processbar.value = 0.01f;
            _percentage = 0.0f;
            QLog.Log("[KeyPath]ResetProcessbar reset process bar to 0%");
            IsProcessEnd = false;
        }
        if (_processLabel != null)
        {
            string load_process = "总进度";
            this.ReadLoadingModuleString("loading_CURRENT_LOAING_PROCCESS", ref load_process);
            // The string is not `IFormattable`, so `P0` has no effect and the caption is shown
            // unchanged with only the bold tag.
            _processLabel.text = string.Format("[b]{0:P0}",load_process);
        }
    }

    /// <summary>
    /// When the app regains focus after a failed update, this resets the bar, resets the resource
    /// service and restarts the update flow from its first step.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && Singleton<UpdateControllerEx>.Instance.IsUpdateError())
        {
            QLog.Log("[KeyPath] OnApplicationFocus reconnect");
            ResetProcessbar();
            Singleton<ResService>.Instance.Reset();
            Singleton<UpdateControllerEx>.Instance.ToFirstTimeGame();
        }
    }

    /// <summary>
    /// Most textures have `mainTexture` cleared and then only their component destroyed, while
    /// labels and the bar lose their whole GameObjects. Destroying this object at the end makes
    /// `_inst` compare equal to null, so the next Instance access builds a fresh one.
    /// </summary>
    public void Destroy()
    {
        QLog.Log("UILoadPanel.Destroy");
        if (_loadCircle)
        {
            _loadCircle.mainTexture = null;
            DestroyImmediate(_loadCircle);
        }
        if (_backgroundTexture)
        {
            _backgroundTexture.mainTexture = null;
            DestroyImmediate(_backgroundTexture);
        }
        if (_logoTexture)
        {
            _logoTexture.mainTexture = null;
            DestroyImmediate(_logoTexture);
        }
        if (_processbar)
        {
            DestroyImmediate(_processbar.gameObject);
        }

        if (_forceUpdateButton)
        {
            UITexture btnBg = _forceUpdateButton.gameObject.GetComponentInChildren(typeof (UITexture)) as UITexture;
          
            DestroyImmediate(_forceUpdateButton);
        }
        if (_tipsLabel)
        {
            DestroyImmediate(_tipsLabel.gameObject);
        }
        if (_processLabel)
        {
            DestroyImmediate(_processLabel.gameObject);
        }
        if (_processPercentLabel)
        {
            DestroyImmediate(_processPercentLabel.gameObject);
        }

        if (_updateButtonBg)
        {
            _updateButtonBg.mainTexture = null;
            DestroyImmediate(_updateButtonBg);
        }
        if (_simpleTipsBg)
        {
            _simpleTipsBg.mainTexture = null;
            DestroyImmediate(_simpleTipsBg);
        }
        if (_simpleTipsLabel)
        {
            DestroyImmediate(_simpleTipsLabel.gameObject);
        }
        //小游戏提示
        if (_noGameTipsLabel)
        {
            // These two use the deferred Destroy, unlike the immediate destruction used for the
            // other widgets.
            UnityEngine.Object.Destroy(_noGameTipsLabel);
        }
        if (_noGameTipsBg != null)
        {
            UnityEngine.Object.Destroy(_noGameTipsBg);
        }
        
        if (_panelRoot)
        {
            // `Unload(false)` frees the bundle but keeps assets already loaded from it. It runs
            // only when the root panel exists.
            _assetbundle.Unload(false);
            DestroyImmediate(_panelRoot.gameObject);
        }
        // Cleared so that a later read sees null rather than the old tip.
        m_tip = null;
        DestroyImmediate(gameObject);
        QLog.Log("[key-path] UILoadPanel Destroy Success");

    }

    /// <summary>
    /// Reads `key` from the `LoadingModule` Lua table as a string. Any exception is logged with the
    /// key and leaves `str` as the caller's default, which is why each caller seeds a fallback
    /// first.
    /// </summary>
    public void ReadLoadingModuleString(string key,ref string str)
    {
        try
        {
            str = Singleton<LuaScriptMgr>.Instance.GetLuaTable("LoadingModule")[key].ToString();
        }
        catch (Exception e)
        {
            QLog.Log("Read Config {1}  Error {0}",e,key);
            
        }
    }

    /// <summary>
    /// Deactivates the whole loading screen, not only the background image. The tips dialog hangs
    /// off the UI root and stays as it is.
    /// </summary>
    public void UnshowViewBg()
    {
        if(_panelRoot)
        {
            _panelRoot.gameObject.SetActive(false);
        }
    }
}
