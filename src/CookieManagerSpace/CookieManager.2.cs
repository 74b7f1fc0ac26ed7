/*
 * Exposes a single shared CookieManager that hands cookie creation, writing and path lookups to a
 * CookieHandler. The handler is set up with the Lua state pointer held in the static m_state, so
 * Lua must be ready before this class is first used.
 */
using System;
using UnityEngine;

namespace CookieManagerSpace 
{ 
	public class CookieManager : Singleton<CookieManager> 
	{
        CookieHandler m_cookie_handler;

        /// <summary>
        /// Caches the singleton so repeated calls skip the base lookup; both GetInstance and
        /// sharedCookieManager fill and return this same field.
        /// </summary>
        static CookieManager s_cookie_manager = null;

        public CookieManager()
        {
            m_cookie_handler = new CookieHandler();
            // Static field initializers run before the first constructor, so m_state already holds
            // the Lua state pointer here.
            m_cookie_handler.Init(m_state);
        }

        public static CookieManager GetInstance()
        {
            if (s_cookie_manager == null)
            {
                s_cookie_manager = Singleton<CookieManager>.GetInstance();
            }
            return s_cookie_manager;
        }

        ~CookieManager()
        {

        }

        public static CookieManager sharedCookieManager()
        {
            if(s_cookie_manager == null)
            {
                s_cookie_manager = Singleton<CookieManager>.GetInstance();
            }
            return s_cookie_manager;
        }
        
        public bool CreateCookie(string cookie_name, string ext_path)
        {
            // The ref arguments point at this method's own parameter copies, so any change the
            // handler makes to them never reaches the caller.
            return m_cookie_handler.CreateCookie(ref cookie_name, ref ext_path);
        }

        public void WriteAllCookie(string ext_path)
        {
            m_cookie_handler.WriteCookieAll(ref ext_path);
        }

        public void WriteSingleCookie(string file_name, string table_list, string ext_path)
        {
            m_cookie_handler.WriteCookie(file_name, table_list, ext_path);
        }

        public string GetCookiePath()
        {
            return m_cookie_handler.GetCookiePath();
        }

        /// <summary>
        /// Evaluated once when the type is first touched; if LuaScriptMgr.Instance is not ready by
        /// then, the type fails to initialize.
        /// </summary>
        public static IntPtr m_state = LuaScriptMgr.Instance.lua.L;
    }
}
