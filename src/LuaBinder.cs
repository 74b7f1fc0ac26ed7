#if !LUA_STANDALONE

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LuaInterface;


public static class LuaBinder
{
    public delegate void LuaBindDelegate(LuaInterface.LuaState L);

    public static Dictionary<LuaBindDelegate, string> binder_delgate_dic = new Dictionary<LuaBindDelegate, string>(240);

    static List<LuaBindDelegate> tmpList = new List<LuaBindDelegate>(5);

    public static bool register_over = false;

    public static void Bind(LuaState L)
    {
        binder_delgate_dic.Add(ProtocalWrap.Register, null);
        binder_delgate_dic.Add(UIEventListenerWrap.Register, null);
        binder_delgate_dic.Add(ObjectCommonWrap.Register, null);
        binder_delgate_dic.Add(UIAnchorWrap.Register, null);
        binder_delgate_dic.Add(EasyTouchWrap.Register, null);
        binder_delgate_dic.Add(EasyJoystickWrap.Register, null);
        binder_delgate_dic.Add(JoyStickControllerWrap.Register, null);
        binder_delgate_dic.Add(UploadFileWrap.Register, null);
        binder_delgate_dic.Add(UIRectWrap.Register, null);
        binder_delgate_dic.Add(UIWidgetWrap.Register, null);
        binder_delgate_dic.Add(UILabelWrap.Register, null);
        binder_delgate_dic.Add(UIBasicSpriteWrap.Register, null);
        binder_delgate_dic.Add(UISpriteWrap.Register, null);
        binder_delgate_dic.Add(UIButtonColorWrap.Register, null);
        binder_delgate_dic.Add(UIButtonWrap.Register, null);
        binder_delgate_dic.Add(NGUIToolsWrap.Register, null);
        binder_delgate_dic.Add(UIRootWrap.Register, null);
        binder_delgate_dic.Add(UIPanelWrap.Register, null);
        binder_delgate_dic.Add(UIInputWrap.Register, null);
        binder_delgate_dic.Add(UILocalizeWrap.Register, null);
        binder_delgate_dic.Add(UIOrthoCameraWrap.Register, null);
        binder_delgate_dic.Add(UISpriteAnimationWrap.Register, null);
        binder_delgate_dic.Add(UISpriteDataWrap.Register, null);
        binder_delgate_dic.Add(UIStretchWrap.Register, null);
        binder_delgate_dic.Add(UITextListWrap.Register, null);
        binder_delgate_dic.Add(UITooltipWrap.Register, null);
        binder_delgate_dic.Add(UIViewportWrap.Register, null);
        binder_delgate_dic.Add(UITextureWrap.Register, null);
        binder_delgate_dic.Add(UIPolygonWrap.Register, null);
        binder_delgate_dic.Add(UIDrawCallWrap.Register, null);
        binder_delgate_dic.Add(SpringPositionWrap.Register, null);
        binder_delgate_dic.Add(TweenAlphaWrap.Register, null);
        binder_delgate_dic.Add(TweenColorWrap.Register, null);
        binder_delgate_dic.Add(UITweenerWrap.Register, null);
        binder_delgate_dic.Add(TweenFOVWrap.Register, null);
        binder_delgate_dic.Add(TweenHeightWrap.Register, null);
        binder_delgate_dic.Add(TweenOrthoSizeWrap.Register, null);
        binder_delgate_dic.Add(TweenPositionWrap.Register, null);
        binder_delgate_dic.Add(TweenRotationWrap.Register, null);
        binder_delgate_dic.Add(TweenScaleWrap.Register, null);
        binder_delgate_dic.Add(TweenTransformWrap.Register, null);
        binder_delgate_dic.Add(TweenVolumeWrap.Register, null);
        binder_delgate_dic.Add(TweenWidthWrap.Register, null);
        binder_delgate_dic.Add(LanguageSelectionWrap.Register, null);
        binder_delgate_dic.Add(UIWidgetContainerWrap.Register, null);
        binder_delgate_dic.Add(UIKeyNavigationWrap.Register, null);
        binder_delgate_dic.Add(TypewriterEffectWrap.Register, null);
        binder_delgate_dic.Add(UIButtonActivateWrap.Register, null);
        binder_delgate_dic.Add(UIButtonKeysWrap.Register, null);
        binder_delgate_dic.Add(UIButtonMessageWrap.Register, null);
        binder_delgate_dic.Add(UIButtonOffsetWrap.Register, null);
        binder_delgate_dic.Add(UIButtonRotationWrap.Register, null);
        binder_delgate_dic.Add(UIButtonScaleWrap.Register, null);
        binder_delgate_dic.Add(UICenterOnChildWrap.Register, null);
        binder_delgate_dic.Add(UICenterOnClickWrap.Register, null);
        binder_delgate_dic.Add(UIDragCameraWrap.Register, null);
        binder_delgate_dic.Add(UIDragDropContainerWrap.Register, null);
        binder_delgate_dic.Add(UIDragDropItemWrap.Register, null);
        binder_delgate_dic.Add(UIDragDropRootWrap.Register, null);
        binder_delgate_dic.Add(UIDraggableCameraWrap.Register, null);
        binder_delgate_dic.Add(UIDragObjectWrap.Register, null);
        binder_delgate_dic.Add(UIDragResizeWrap.Register, null);
        binder_delgate_dic.Add(UIDragScrollViewWrap.Register, null);
        binder_delgate_dic.Add(UIEventTriggerWrap.Register, null);
        binder_delgate_dic.Add(UIForwardEventsWrap.Register, null);
        binder_delgate_dic.Add(UIGridWrap.Register, null);
        binder_delgate_dic.Add(UIImageButtonWrap.Register, null);
        binder_delgate_dic.Add(UIPlayAnimationWrap.Register, null);
        binder_delgate_dic.Add(UIPlaySoundWrap.Register, null);
        binder_delgate_dic.Add(UIPlayTweenWrap.Register, null);
        binder_delgate_dic.Add(UIProgressBarWrap.Register, null);
        binder_delgate_dic.Add(UISavedOptionWrap.Register, null);
        binder_delgate_dic.Add(UISliderWrap.Register, null);
        binder_delgate_dic.Add(UIScrollBarWrap.Register, null);
        binder_delgate_dic.Add(UIScrollViewWrap.Register, null);
        binder_delgate_dic.Add(UISoundVolumeWrap.Register, null);
        binder_delgate_dic.Add(UIWrapContentWrap.Register, null);
        binder_delgate_dic.Add(UIRichlabelWrap.Register, null);
        binder_delgate_dic.Add(ExUIButtonWrap.Register, null);
        binder_delgate_dic.Add(UIExFrameASpriteWrap.Register, null);
        binder_delgate_dic.Add(NGUIMathWrap.Register, null);
        binder_delgate_dic.Add(UIHelperWrap.Register, null);
        binder_delgate_dic.Add(UIDepthHelperWrap.Register, null);
        binder_delgate_dic.Add(UIFadeInOutPanelWrap.Register, null);
        binder_delgate_dic.Add(HUDTextWrap.Register, null);
        binder_delgate_dic.Add(BlurScreenWrap.Register, null);
        binder_delgate_dic.Add(UtilWrap.Register, null);
        binder_delgate_dic.Add(LuaHelperWrap.Register, null);
        binder_delgate_dic.Add(NetManagerWrap.Register, null);
        binder_delgate_dic.Add(QLogWrap.Register, null);
        binder_delgate_dic.Add(GameUIManagerWrap.Register, null);
        binder_delgate_dic.Add(UIResourceManagerWrap.Register, null);
        binder_delgate_dic.Add(XDeviceWrap.Register, null);
        binder_delgate_dic.Add(ModelDataWrap.Register, null);
        binder_delgate_dic.Add(ModelDataManagerWrap.Register, null);
        binder_delgate_dic.Add(FxStickModeWrap.Register, null);
        binder_delgate_dic.Add(HardWareQualityWrap.Register, null);
        binder_delgate_dic.Add(ModelRotateHelpWrap.Register, null);
        binder_delgate_dic.Add(MonoHelperWrap.Register, null);
        binder_delgate_dic.Add(HttpManagerWrap.Register, null);
        binder_delgate_dic.Add(AttachFxBuildInfoWrap.Register, null);
        binder_delgate_dic.Add(AttachedFXWrap.Register, null);
        binder_delgate_dic.Add(CSceneFxManagerWrap.Register, null);
        binder_delgate_dic.Add(FxManagerWrap.Register, null);
        binder_delgate_dic.Add(SceneFxWrap.Register, null);
        binder_delgate_dic.Add(VisualPropertyInfoWrap.Register, null);
        binder_delgate_dic.Add(TerrainHelperWrap.Register, null);
        binder_delgate_dic.Add(PoolManagerWrap.Register, null);
        binder_delgate_dic.Add(ShaderManagerWrap.Register, null);
        binder_delgate_dic.Add(GlobalWindManagerWrap.Register, null);
        binder_delgate_dic.Add(RainManageWrap.Register, null);
        binder_delgate_dic.Add(CharacterShadowWrap.Register, null);
        binder_delgate_dic.Add(SyncResLoaderWrap.Register, null);
        binder_delgate_dic.Add(InputEventManagerWrap.Register, null);
        binder_delgate_dic.Add(AvatarManagerWrap.Register, null);
        binder_delgate_dic.Add(MyAvatarWrap.Register, null);
        binder_delgate_dic.Add(ImageEffectManagerWrap.Register, null);
        binder_delgate_dic.Add(MapInstanceWrap.Register, null);
        binder_delgate_dic.Add(AoiWrap.Register, null);
        binder_delgate_dic.Add(SceneShotcutWrap.Register, null);
        binder_delgate_dic.Add(NoticePushWrap.Register, null);
        binder_delgate_dic.Add(JPushHelperWrap.Register, null);
        binder_delgate_dic.Add(MiPushHelperWrap.Register, null);
        binder_delgate_dic.Add(ImagePickerWrap.Register, null);
        binder_delgate_dic.Add(LocationServiceWrap.Register, null);
        binder_delgate_dic.Add(WXVoiceHelperWrap.Register, null);
        binder_delgate_dic.Add(SoundRecorderWrap.Register, null);
        binder_delgate_dic.Add(IflytekVoiceHelperWrap.Register, null);
        binder_delgate_dic.Add(GCloudVoiceHelperWrap.Register, null);
        binder_delgate_dic.Add(UIFollowTargetWrap.Register, null);
        binder_delgate_dic.Add(SmoothModuleWrap.Register, null);
        binder_delgate_dic.Add(StatHelperWrap.Register, null);
        binder_delgate_dic.Add(PlatformSDKWrap.Register, null);
        binder_delgate_dic.Add(UIScrollViewContentWrap.Register, null);
        binder_delgate_dic.Add(GearsManagerWrap.Register, null);
        binder_delgate_dic.Add(LevelZipManagerWrap.Register, null);
        binder_delgate_dic.Add(UILoadPanelWrap.Register, null);
        binder_delgate_dic.Add(soundManagerWrap.Register, null);
        binder_delgate_dic.Add(CameraFacingBillboardWrap.Register, null);
        binder_delgate_dic.Add(UIAtlasWrap.Register, null);
        binder_delgate_dic.Add(AsyncResLoaderWrap.Register, null);
        binder_delgate_dic.Add(AStarPointWrap.Register, null);
        binder_delgate_dic.Add(HeartbeatThreadWrap.Register, null);
        binder_delgate_dic.Add(Singleton_NetManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_XDeviceWrap.Register, null);
        binder_delgate_dic.Add(Singleton_ModelDataManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_CSceneFxManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_FxManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_ShaderManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_InputEventManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_AvatarManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_MapInstanceWrap.Register, null);
        binder_delgate_dic.Add(Singleton_AoiWrap.Register, null);
        binder_delgate_dic.Add(Singleton_SceneShotcutWrap.Register, null);
        binder_delgate_dic.Add(Singleton_JPushHelperWrap.Register, null);
        binder_delgate_dic.Add(Singleton_MiPushHelperWrap.Register, null);
        binder_delgate_dic.Add(Singleton_ImagePickerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_LocationServiceWrap.Register, null);
        binder_delgate_dic.Add(Singleton_WXVoiceHelperWrap.Register, null);
        binder_delgate_dic.Add(Singleton_SoundRecorderWrap.Register, null);
        binder_delgate_dic.Add(Singleton_IflytekVoiceHelperWrap.Register, null);
        binder_delgate_dic.Add(Singleton_CookieManagerSpace_CookieManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_SmoothModuleWrap.Register, null);
        binder_delgate_dic.Add(Singleton_PlatformSDKWrap.Register, null);
        binder_delgate_dic.Add(Singleton_GearsManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_LevelZipManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_soundManagerWrap.Register, null);
        binder_delgate_dic.Add(Singleton_HeartbeatThreadWrap.Register, null);

        binder_delgate_dic.Add(UnityEngine_GameObjectWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_TimeWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_SystemInfoWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ComponentWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_BehaviourWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_TransformWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ResourcesWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_TextAssetWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_MonoBehaviourWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ApplicationWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_KeyframeWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_AnimationCurveWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_RenderSettingsWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_LightWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_PhysicsWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_RigidbodyWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_CameraWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_FontWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ScreenWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ShaderWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_MaterialWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_ColliderWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_BoxColliderWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_TextureWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_Texture2DWrap.Register, "UnityEngine");
        binder_delgate_dic.Add(UnityEngine_Matrix4x4Wrap.Register, "UnityEngine");

        binder_delgate_dic.Add(CookieManagerSpace_CookieManagerWrap.Register, "CookieManagerSpace");
        binder_delgate_dic.Add(StatManager_PerformanceModuleWrap.Register, "StatManager");
        binder_delgate_dic.Add(UIRect_AnchorPointWrap.Register, "UIRect");
        binder_delgate_dic.Add(ModelData_AnimCBObjectWrap.Register, "ModelData");
        binder_delgate_dic.Add(HardWareQuality_QualityInfoWrap.Register, "HardWareQuality");
    }

    public static void RegisterAll() 
    {
        if (register_over == true)
        {
            return;
        }

        LuaState L = Singleton<LuaScriptMgr>.Instance.lua;
        L.BeginModule(null);

        var itr = binder_delgate_dic.GetEnumerator();
        while (itr.MoveNext())
        {
            var del = itr.Current.Key;
            var module = itr.Current.Value;

            if (string.IsNullOrEmpty(module) == false)
            {
                L.BeginModule(module);
            }

            del(L);

            if (string.IsNullOrEmpty(module) == false)
            {
                L.EndModule();
            }
        }

        L.EndModule();

        itr.Dispose();
        binder_delgate_dic.Clear();
        binder_delgate_dic = null;
        tmpList.Clear();
        tmpList = null;
        register_over = true;
    }

    public static void FrameRegister()
    {
        if (register_over == true)
        {
            return;
        }

        int num = 0;
        LuaState L = Singleton<LuaScriptMgr>.Instance.lua;
        tmpList.Clear();
        L.BeginModule(null);

        var itr = binder_delgate_dic.GetEnumerator();
        while (itr.MoveNext() && num < 5)
        {
            var method = itr.Current.Key;
            string module = itr.Current.Value;

            if (string.IsNullOrEmpty(module) == false)
            {
                L.BeginModule(module);
            }

            method(L);

            if (string.IsNullOrEmpty(module) == false)
            {
                L.EndModule();
            }

            num++;

            tmpList.Add(method);
        }
        L.EndModule();

        itr.Dispose();

        for (int i = 0; i < tmpList.Count; ++i)
        {
            binder_delgate_dic.Remove(tmpList[i]);
        }

        tmpList.Clear();

        if (binder_delgate_dic.Count <= 0)
        {
            register_over = true;
        }
    }
}
#endif
