/*
 * Stores named cookie entries in one binary file under the cookie directory, reached through a
 * shared singleton. Each write re-reads the whole file into a dictionary, replaces the entry for
 * the given name and writes every entry back keyed by its name. An unreadable file is first
 * replaced with an empty one, and then the call is retried.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using Object = UnityEngine.Object;
using static CookieManagerSpace.GameUtils;

namespace CookieManagerSpace
{
	public class CookieManager:Singleton<CookieManager>
	{
		/// <summary>
		/// Set by a static initializer, so LuaScriptMgr.Instance and its lua state must exist
		/// before CookieManager is first used.
		/// </summary>
		public static IntPtr m_state = LuaScriptMgr.Instance.lua.L;

		public CookieManager():base()
		{

		}

		public static CookieManager GetInstance()
		{
			return CookieManager.sharedCookieManager();
		}

		static public CookieManager sharedCookieManager()
		{
			return CookieManager.Instance;
		}

		public bool CreateCookie(string cookie_name, string md5_value)
		{
			bool ret = false;
			string modelMd5Path = GameUtils.GetCookieDir() + "/0";
			Dictionary<string, ContentEntry> modelMd5Cookie = GameUtils.BinnaryReadDictionary<ContentEntry>(modelMd5Path);
			// A null read means no usable file, so an empty one is written and the call repeats;
			// if that write cannot be read back, the call gives up without repeating.
			if(modelMd5Cookie == null)
			{
				if(BinnaryWriteDictionaryFile<ContentEntry>(modelMd5Path,(ContentEntry entry)=>{
					return entry.name;
				},new List<ContentEntry>()) && GameUtils.BinnaryReadDictionary<ContentEntry>(modelMd5Path) != null)
					CreateCookie(cookie_name, md5_value);
				return false;
			}
			if (modelMd5Cookie != null) 
			{
				// A fresh entry replaces any earlier one, so cloud and local values stored under
				// this name by WriteSingleCookie are not carried over.
				modelMd5Cookie[cookie_name] = new ContentEntry ();
				modelMd5Cookie [cookie_name].name = cookie_name;
				modelMd5Cookie [cookie_name].value = md5_value;
				// The key selector must match the dictionary key, which holds because name was
				// just set to cookie_name.
				ret = BinnaryWriteDictionaryFile<ContentEntry>(modelMd5Path,(entry)=>{
					return entry.name;
				},modelMd5Cookie.Values);
			}
			return ret;
		}
		public void WriteAllCookie(string cookie)
		{
			if(!string.IsNullOrEmpty(cookie))
			{
				// Records are split on '|' and fields on ','. For "a,x,y|b,p" only a is written,
				// since b has fewer than three fields; fields past the third are ignored.
				string[] strCookies = cookie.Split('|');
				if(strCookies != null)
				{
					foreach(string str in strCookies)
					{
						string[] cookies = str.Split(',');
						if(cookies != null && cookies.Length >= 3)
						{
							WriteSingleCookie(cookies[0],cookies[1],cookies[2]);
						}
					}
				}
			}
		}
		public void WriteSingleCookie(string cookie_name, string md5_value_cloud,string md5_value_local)
		{
			string modelMd5Path = GameUtils.GetCookieDir() + "/0";

			Dictionary<string, ContentEntry> modelMd5Cookie = GameUtils.BinnaryReadDictionary<ContentEntry>(modelMd5Path);
			if(modelMd5Cookie == null)
			{
				if(BinnaryWriteDictionaryFile<ContentEntry>(modelMd5Path,(ContentEntry entry)=>{
					return entry.name;
				},new List<ContentEntry>()) && GameUtils.BinnaryReadDictionary<ContentEntry>(modelMd5Path) != null)
					WriteSingleCookie(cookie_name, md5_value_cloud, md5_value_local);
				return;
			}
			if (modelMd5Cookie != null) 
			{
				modelMd5Cookie[cookie_name] = new ContentEntry ();
				modelMd5Cookie [cookie_name].name = cookie_name;
				modelMd5Cookie [cookie_name].value_cloud = md5_value_cloud;
				modelMd5Cookie [cookie_name].value_local = md5_value_local;
				BinnaryWriteDictionaryFile<ContentEntry>(modelMd5Path,(entry)=>{
					return entry.name;
				},modelMd5Cookie.Values);
			}
		}
		
		public	string GetCookiePath()
		{
			return GameUtils.GetCookieDir() + "/0";
		}
	}
}
