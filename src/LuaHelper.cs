/*
 * Static helpers called from Lua. They cover component lookup by class name, turning Lua functions
 * into C# delegates, text width measurement on the default font, and thin pass-throughs to the
 * script manager and CommonProxy. Types are resolved by name only in the executing assembly.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public static class LuaHelper
{
    [DoNotToLua]
    public static Dictionary<string, bool> functionExistDic;
    static LuaHelper()
    {
        functionExistDic = new Dictionary<string, bool>();
        functionExistDic.Add("ClearMainRoleGameObjectsPool",true);
    }

    public static bool IsFunctionExist(string functionName)
    {
        return functionExistDic.ContainsKey(functionName) && functionExistDic[functionName];
    }

    public static System.Type GetType(string classname)
    {
        Assembly assb = Assembly.GetExecutingAssembly();
        // Assembly.GetType needs the full type name, namespace included, and returns null for
        // types in other assemblies.
        System.Type t = assb.GetType(classname);
        if (t == null)
        {
            t = assb.GetType(classname);
        }
        return t;
    }

    public static UnityEngine.Component GetComponentInChildren(UnityEngine.GameObject obj, string classname)
    {
        System.Type type = GetType(classname);
        UnityEngine.Component com = null;
        if (type != null && obj != null)
        {
            com = obj.GetComponentInChildren(type);
        }
        return com;
    }

    public static UnityEngine.Component GetComponent(UnityEngine.GameObject obj, string classname)
    {
        if (obj == null)
        {
            return null;
        }
        else
        {
            // Unlike the helpers around it, this uses Unity's string overload of GetComponent and
            // does not go through GetType.
            return obj.GetComponent(classname);
        }
    }

    public static UnityEngine.Component[] GetComponentsInChildren(UnityEngine.GameObject obj, string classname)
    {
        System.Type type = GetType(classname);
        if (type != null && obj != null)
        {
            return obj.transform.GetComponentsInChildren(type);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns only direct children in index order, not deeper descendants; obj must not be null.
    /// </summary>
    public static Transform[] GetAllChild(GameObject obj)
    {
        int count = obj.transform.childCount;
        Transform[] l_children = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            l_children[i] = obj.transform.GetChild(i);
        }
        return l_children;
    }

    public static Action Action(LuaFunction func)
    {
        return () => { func.Call(); };
    }

    public static UIEventListener.VoidDelegate VoidDelegate(LuaFunction func)
    {
        // Only this wrapper checks func for null; the others call it unconditionally when the
        // event fires.
        return (go) =>
        {
            if (func != null)
            {
                func.Call(go);
            }
        };
    }

    public static UIEventListener.BoolDelegate BoolDelegate(LuaFunction func)
    {
        return (go, state) => { func.Call(go, state); };
    }

    public static WWWLoaderBatch.BatchComplete BachDelegate(LuaFunction func)
    {
        return (go) => { func.Call(go); };
    }

    public static EventDelegate.Callback EventVoidDelegate(LuaFunction func)
    {
        return () => { func.Call(); };
    }

    public static voidDelegate VoidDelegateFromLuaFunction(LuaFunction func)
    {
        return () => { func.Call(); };
    }

    public static void DoLuaString(string s)
    {
        LuaScriptMgr.Instance.DoString(s);
    }


    /// <summary>
    /// 获得指定字符串、大小以及样式在图集上的宽度。
    /// </summary>
    public static float GetStringWidth(string str, int size, bool isBold, bool isItalic)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        // The checks run in order, so both flags together end as BoldAndItalic, whatever the
        // earlier assignments were.
        FontStyle fontStyle = FontStyle.Normal;

        if (isBold)
        {
            fontStyle = FontStyle.Bold;
        }
        if (isItalic)
        {
            fontStyle = FontStyle.Italic;
        }
        if (isItalic && isBold)
        {
            fontStyle = FontStyle.BoldAndItalic;
        }


        float pixelSizeAdjustment = GameUIManager.instance.uiRoot.GetComponent<UIRoot>().pixelSizeAdjustment;
        // Font size is scaled into screen pixels and widths are scaled back, e.g. size 24 with
        // adjustment 0.5 renders at 48 and each glyph width is halved.
        int finalSize = Mathf.RoundToInt(size / pixelSizeAdjustment);
        if (UILabel.defaultFont == null)
        {
            return 0;
        }
        // Glyphs must be in the font texture at this size and style before GetCharacterInfo can
        // report their metrics.
        UILabel.defaultFont.RequestCharactersInTexture(str, finalSize, fontStyle);
        float charWidth = 0f;

        for (int i = 0, imax = str.Length; i < imax; ++i)
        {
            char c = str[i];
            CharacterInfo charInfo;
            UILabel.defaultFont.GetCharacterInfo(c, out charInfo, finalSize, fontStyle);
            // Sums advance widths per char only; no kerning or spacing is added.
            charWidth += charInfo.width * pixelSizeAdjustment;
        }
        return charWidth;
    }

    public static void PrintLuaTraceBack()
    {
        LuaScriptMgr.Instance.CallLuaFunction("PrintDebugTrace");
    }

    public static bool ObjectIsExisted(object o)
    {
        return LuaScriptMgr.Instance.ObjectIsExist(o);
    }

    public static int GetEngineVersion()
    {
        return Version.ENGINE_VERSION;
    }

    public static float GetMemoryVail()
    {
        return CommonProxy.get_memory_vail();
    }

    public static void ClearLuaPak()
    {
        CommonProxy.ClearLuaPak();
    }
    /// <summary>
    /// Checks public members only, in order: methods, then fields, then properties. An empty or
    /// null name returns false.
    /// </summary>
    public static bool IsMemExist(System.Type t, string pn)
    {
        if (string.IsNullOrEmpty(pn))
            return false;

        // Type.GetMethod(string) throws AmbiguousMatchException if t has several public overloads
        // named pn.
        var methodInfo = t.GetMethod(pn);
        if (methodInfo != null)
            return true;

        var memInfo = t.GetField(pn);
        if (memInfo != null)
            return true;

        var propertyInfo = t.GetProperty(pn);
        return (propertyInfo != null);
    }

    public static void SetGCDelayTime(double time)
    {
        CommonProxy.SetGCDelayTime(time);
    }

    public static void SetGCWeightThreshold(int threshold)
    {
        CommonProxy.SetGCWeightThreshold(threshold);
    }

    public static void UnloadUnusedAssets()
    {
        QLog.Log("KeyPath: LuaHelper do UnloadUnusedAssets and GC");
        CommonProxy.DoUnloadUnusedAssets();
    }
}
