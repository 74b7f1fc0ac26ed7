/*
 * Sets a GameObject up as a trigger pad: it ensures a BoxCollider, reshapes it into a centred 0.5
 * by 0.5 by 1 trigger, then attaches a TreadAboveGear and passes it the repeat flag and both Lua
 * callbacks.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 齿轮Manager (用于创建齿轮脚本，包含齿轮的触发事件)
/// </summary>
public class GearsManager : Singleton<GearsManager>
{
    public GearsManager() { }
    public new static GearsManager GetInstance()
    {
        return Singleton<GearsManager>.GetInstance();
    }

    public void CreateTreadAboveGear(GameObject go, bool is_repetion, LuaFunction start_callback, LuaFunction end_callback)
    {
        // An existing collider or TreadAboveGear is reused, so a second call reconfigures the
        // object instead of stacking components.
        BoxCollider box_collider = go.GetComponent<BoxCollider>();
        if (box_collider == null)
        {
            box_collider = go.AddComponent<BoxCollider>();
        }

        box_collider.center = new Vector3(0, 0, 0);
        box_collider.size = new Vector3(0.5f, 0.5f, 1.0f);
        box_collider.isTrigger = true;

        TreadAboveGear tread_gear = go.GetComponent<TreadAboveGear>();
        if (tread_gear == null)
            tread_gear = go.AddComponent<TreadAboveGear>();
        tread_gear.SetRepetion(is_repetion);
        tread_gear.SetCallBack(start_callback, end_callback);
    }
}
