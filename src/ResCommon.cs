using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hooks through which the UI widgets reach the game's resource, pool, shader and Lua services.
/// Each hook is set by the service that provides it (UIResourceManager, GameUIManager, ShaderManager,
/// LuaCollector); a widget calls a hook only when it is set.
/// </summary>
public class ResCommon
{
    public static ResCommon instance = new ResCommon();
    public static string m_platform_;

    public Func<GameObject, string, voidDelegate, UIAtlas> getAtlas;
    public Action<List<string>, voidDelegate> getAtlases;
    public Action<UITexture, string, string, voidDelegate> getIcon;
    public Action<UIExFrameASprite> pushSpriteIntoCreateContentList;
    public Action<UITexture> pushTextureIntoCreateContentList;
    public Action<UILabel> pushLabelIntoCreateContentList;
    public Func<string, byte[]> readtesInStreamingAsset;
    public Func<ExUIButton> getButtonFromPool;
    public Func<UIExFrameASprite> getSpriteFromPool;
    public Func<UILabel> getLabelFromPool;
    public Func<string, Shader> findShader;
    public Action<object> destroyLuaObj;

    /// <summary>
    /// Puts the resource hooks back to unset, so widgets stop calling a resource manager that is
    /// going away; the shader and Lua hooks stay.
    /// </summary>
    public static void BindResDelegate()
    {
        ResCommon old = instance;
        instance = new ResCommon { findShader = old.findShader, destroyLuaObj = old.destroyLuaObj };
    }
}
