using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the scene gear scripts. ScenePrefabLoadManager adds a gear by type name and sets its
/// saved properties through Set*PropValue right after AddComponent, before Start; so the setters a
/// gear registers in Init are registered on the first Set*PropValue call.
/// </summary>
public class GearParent : MonoBehaviour
{
    public string gearType;
    public bool triggleEnable;
    public int ID;

    private bool mInited;
    private Dictionary<string, Delegate> mPropFuns = new Dictionary<string, Delegate>();

    /// <summary>
    /// A gear registers its property setters here.
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual string[] GetNeedSaveFloatProp()
    {
        return new string[] { };
    }

    public virtual string[] GetNeedSaveIntProp()
    {
        return new string[] { };
    }

    public virtual string[] GetNeedSaveBoolProp()
    {
        return new string[] { };
    }

    public virtual string[] GetNeedSaveVector3Prop()
    {
        return new string[] { };
    }

    protected void RegisterVector3PropFun(string name, Action<Vector3> fun)
    {
        mPropFuns[name] = fun;
    }

    public void SetFloatPropValue(string name, float value)
    {
        SetPropValue(name, value);
    }

    public void SetIntPropValue(string name, int value)
    {
        SetPropValue(name, value);
    }

    public void SetBoolPropValue(string name, bool value)
    {
        SetPropValue(name, value);
    }

    public void SetVector3PropValue(string name, Vector3 value)
    {
        SetPropValue(name, value);
    }

    /// <summary>
    /// A name with no setter of that value type is logged and skipped.
    /// </summary>
    private void SetPropValue<T>(string name, T value)
    {
        if (!mInited)
        {
            mInited = true;
            Init();
        }
        Delegate fun;
        Action<T> setter = mPropFuns.TryGetValue(name, out fun) ? fun as Action<T> : null;
        if (setter == null)
        {
            QLog.LogWarning("{0}: no {1} property \"{2}\"", GetType().Name, typeof(T).Name, name);
            return;
        }
        setter(value);
    }
}
