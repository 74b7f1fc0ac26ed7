/*
 * Gives a single callback, handed to ResCommon as destroyLuaObj, that tears down objects by
 * calling a destroy method registered for their exact runtime type. Init fills a
 * type-to-method-name table and installs the callback once. Collector finds the named
 * parameterless method by reflection and invokes it, logging any failure instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
///  帮助C#层完成Lua对象的释放,不能操作任何非该对象的数据,否则会产生不明所以的问题
/// </summary>
public class LuaCollector : Singleton<LuaCollector>
{
    /// <summary>
    /// Keyed by exact runtime type: a subclass of ModelData has no entry of its own, so Collector
    /// ignores it.
    /// </summary>
    private Dictionary<Type, string> mType2DestroyFun;
    private bool mInit;
    private Type[] mMethodArgType;

    public LuaCollector()
    {
        mInit = false;
    }

    public void Init()
    {
        // Guarded so that repeated Init calls neither reassign the callback nor rebuild the table.
        if (!mInit)
        {
            mInit = true;
            ResCommon.instance.destroyLuaObj = Collector;
            mType2DestroyFun = new Dictionary<Type, string>();
            // Empty argument-type array, so GetMethod matches only an overload with no parameters.
            mMethodArgType = new Type[] { };
            RegisterCollector(typeof(ModelData), "Destroy");
            RegisterCollector(typeof(SceneFx), "Destroy");
            RegisterCollector(typeof(MyAvatar), "DestroyFromMgr");
        }
    }

    public void RegisterCollector(Type t, String methodName)
    {
        // The first registration for a type wins; later ones with another method name are ignored.
        if (!mType2DestroyFun.ContainsKey(t))
        {
            mType2DestroyFun.Add(t, methodName);
        }
    }

    public void Collector(System.Object obj)
    {
        Type t = obj.GetType();
        string methodName;
        if (mType2DestroyFun.TryGetValue(t, out methodName))
        {
            try
            {
                // IgnoreCase lets "destroy" match Destroy. If nothing matches, method is null and
                // Invoke throws, which the catch below logs.
                MethodInfo method = t.GetMethod(methodName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, null, mMethodArgType, null);
                method.Invoke(obj, null);
            }
            catch (Exception e)
            {
                QLog.LogWarning("LuaCollector failed: {0}", e.ToString());
            }
        }
    }
}
