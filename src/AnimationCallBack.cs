/*
 * Keeps the per-key animation callbacks for a GameObject and runs the matching Lua function when a
 * clip event calls AnimationClipCallback with that key. AddCallback adds an entry once per key.
 * ChangeCallbackState switches an entry's mode and Lua function, and ClearAllCallback disposes
 * every Lua function before emptying the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationCallback : MonoBehaviour
{
    //动画回调事件
    private Dictionary<string, ModelData.AnimCBObject> m_anim_cb = new Dictionary<string, ModelData.AnimCBObject>();

    public void AddCallback(string key, ModelData.AnimCBObject value)
    {
        // A duplicate key keeps the first entry; the new value is ignored.
        if (!m_anim_cb.ContainsKey(key))
        {
            m_anim_cb.Add(key, value);
        }
    }

    public void ChangeCallbackState(string key, ModelData.AnimCBMode mode, LuaInterface.LuaFunction callback)
    {
        if (m_anim_cb.ContainsKey(key))
        {
            // Assigning through the indexer compiles only because AnimCBObject is a reference
            // type, so the stored entry itself changes. Unknown keys are ignored.
            m_anim_cb[key].anim_mode = mode;
            m_anim_cb[key].lua_callback = callback;
        }
    }

    public bool ContainCallback(string key)
    {
        return m_anim_cb.ContainsKey(key);
    }

    public void AnimationClipCallback(string key)
    {
        if (m_anim_cb.ContainsKey(key))
        {
            if (m_anim_cb[key].anim_mode == ModelData.AnimCBMode.AnimCBNone)
            {
                return;
            }
            // A Once entry fires this time and then switches to None, so later events with the key
            // return early. Other modes, apart from None, fire on every event.
            if (m_anim_cb[key].anim_mode == ModelData.AnimCBMode.AnimCBOnce)
            {
                m_anim_cb[key].anim_mode = ModelData.AnimCBMode.AnimCBNone;
            }

            if (m_anim_cb[key].lua_callback != null)
            {
                m_anim_cb[key].lua_callback.Call();
            }
            else
            {
                // A missing Lua function only logs a warning; for a Once entry the mode has
                // already switched to None.
                QLog.LogWarning("AnimationCallBack Failed! Lua Callback is Null. key = {0}", key);
            }
        }
    }

    public void ClearAllCallback()
    {
        Dictionary<string, ModelData.AnimCBObject>.Enumerator enu = m_anim_cb.GetEnumerator();
        while (enu.MoveNext())
        {
            if (enu.Current.Value.lua_callback != null)
            {
                enu.Current.Value.lua_callback.Dispose();
                enu.Current.Value.lua_callback = null;
            }
        }
        // The enumerator is disposed before Clear, so the dictionary is not emptied while it is
        // still being enumerated.
        enu.Dispose();

        m_anim_cb.Clear();
    }
}
