/*
 * Relays Unity lifecycle, trigger and visibility messages of its GameObject to Lua functions
 * registered on it, plus two C# delegates for visibility changes. Each Rigister method wraps the
 * Lua function in a delegate, appends it to the matching multicast field and records it in
 * luaCallBackList; nothing can be unregistered. On destroy the destroy callbacks run first, then
 * every recorded Lua function is disposed, so the references are released with the component.
 */
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;

public class MonoHelper : MonoBehaviour
{
    /// <summary>
    /// Multicast delegates built by the Rigister methods; each registration adds one more
    /// invocation, so registering a function twice calls it twice.
    /// </summary>
    voidDelegate OnBecameVisibleCall = null;
    voidDelegate OnBecameInvisibleCall = null;
    voidDelegate OnUpdateCall = null;
    voidDelegate OnStartCall = null;
    voidDelegate OnDestroyCall = null;

    public delegate void gameObjectDelegate(GameObject go);
    /// <summary>
    /// Public delegates assigned by other code, each called with this GameObject when visibility
    /// changes.
    /// </summary>
    public gameObjectDelegate OnBecameVisibleDelete;
    public gameObjectDelegate OnBecameInvisibleDelete;

    gameObjectDelegate OnTriggerEnterCall = null;
    gameObjectDelegate OnTriggerStayCall = null;
    gameObjectDelegate OnTriggerExitCall = null;
    /// <summary>
    /// Starts false, so an OnBecameInvisible before any OnBecameVisible is ignored; it makes the
    /// callbacks fire once per change of visibility.
    /// </summary>
    bool IsVisible;

    List<LuaFunction> luaCallBackList = new List<LuaFunction>();

    /// <summary>
    /// Must run before Unity calls Start on this component, since Start runs only once and later
    /// registrations are never called.
    /// </summary>
    public void RigisterStartCall(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnStartCall += delegate()
            {
                callBack.Call();
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterUpdateCall(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnUpdateCall += delegate()
            {
                callBack.Call();
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterOnDestroy(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnDestroyCall += delegate()
            {
                callBack.Call();
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterTriggerEnter(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnTriggerEnterCall += delegate(GameObject obj)
            {
                callBack.Call(obj);
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterTriggerStay(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnTriggerStayCall += delegate(GameObject obj)
            {
                callBack.Call(obj);
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterTriggerExit(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnTriggerExitCall += delegate(GameObject obj)
            {
                callBack.Call(obj);
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterBecameVisibleCall(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnBecameVisibleCall += delegate()
            {
                callBack.Call();
            };
            luaCallBackList.Add(callBack);
        }
    }

    public void RigisterBecameInVisibleCall(LuaFunction callBack)
    {
        if (callBack != null)
        {
            OnBecameInvisibleCall += delegate()
            {
                callBack.Call();
            };
            luaCallBackList.Add(callBack);
        }
    }

    void Start()
    {
        if (OnStartCall != null)
        {
            OnStartCall();
        }
    }

    void Update()
    {
        if (OnUpdateCall != null)
        {
            OnUpdateCall();
        }
    }

    void OnDestroy()
    {
        if (OnDestroyCall != null)
        {
            OnDestroyCall();
        }
        // Disposal follows the destroy callbacks because they still call into these functions; a
        // function registered several times is listed and disposed several times.
        for (int i = 0; i < luaCallBackList.Count; ++i)
        {
            if (luaCallBackList[i] != null)
            {
                luaCallBackList[i].Dispose();
            }
        }
        luaCallBackList.Clear();
    }

    void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterCall != null)
        {
            // Passes the other collider's GameObject, not the one holding this component.
            OnTriggerEnterCall(other.gameObject);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (OnTriggerStayCall != null)
        {
            OnTriggerStayCall(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (OnTriggerExitCall != null)
        {
            OnTriggerExitCall(other.gameObject);
        }
    }

    void OnBecameVisible()
    {
        if (!IsVisible)
        {
            if (OnBecameVisibleCall != null)
            {
                OnBecameVisibleCall();
            }

            // When the smooth level is 2, the invisible delegate is called with this GameObject on
            // becoming visible and the visible delegate is skipped.
            if (SmoothModule.GetInstance().GetSmoothLevel() == 2)
            {
                if (OnBecameInvisibleDelete != null)
                {
                    OnBecameInvisibleDelete(this.gameObject);
                }
            }
            else
            {
                if (OnBecameVisibleDelete != null)
                {
                    OnBecameVisibleDelete(this.gameObject);
                }
            }

            IsVisible = true;
        }
    }

    void OnBecameInvisible()
    {
        if (IsVisible)
        {
            if (OnBecameInvisibleCall != null)
            {
                OnBecameInvisibleCall();
            }

            if (OnBecameInvisibleDelete != null)
            {
                OnBecameInvisibleDelete(this.gameObject);
            }

            IsVisible = false;
        }
    }

}
