using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LuaInterface;

/// <summary>
/// The game's Lua scripts and their registration in the Lua state.
/// Scripts live under scriptspak/ as plain .lua files: module "a.b" is scriptspak/a/b.lua. A
/// copy in the writable folder (a hot update, or the packaged scripts exported on the first run)
/// wins over the one in StreamingAssets. Init installs a `require` searcher that reads them this
/// way (ahead of Lua's own file searcher); every script read is kept in memory (the loaded pak)
/// until ReloadPak or ClearLuaPak drops it.
/// Init/Start/RegisterAll/FrameRegister drive LuaBinder: FrameRegister registers a few wraps a
/// frame and RegisterAll the rest, but only once LuaBinder.Bind has filled its list (an empty list
/// would mark registration as over, and the wraps bound later would never be registered).
/// </summary>
public class LuaLoader : Singleton<LuaLoader>
{
    const string ScriptRoot = "scriptspak";

    // Module name -> script bytes read for it.
    readonly Dictionary<string, byte[]> mScripts = new Dictionary<string, byte[]>();
    // The C# function behind the searcher; kept referenced so the GC leaves it to Lua.
    LuaCSFunction mReadFunction;
    LuaState mSearcherState;

    public void Init()
    {
        InstallSearcher();
    }

    /// <summary>Starts the Lua state and makes sure the `require` searcher is in place.</summary>
    public void Start()
    {
        Singleton<LuaScriptMgr>.Instance.Start();
        InstallSearcher();
    }

    /// <summary>Registers every wrap LuaBinder still holds.</summary>
    public void RegisterAll()
    {
        if (!IsBound())
        {
            QLog.LogWarning("LuaLoader.RegisterAll before LuaBinder.Bind, nothing registered");
            return;
        }
        LuaBinder.RegisterAll();
    }

    /// <summary>Registers the next few wraps (LuaBinder.FrameRegister), once per frame.</summary>
    public void FrameRegister()
    {
        if (!IsBound())
        {
            return;
        }
        LuaBinder.FrameRegister();
    }

    /// <summary>
    /// After an update: drops the scripts read so far and unloads the modules they made
    /// (package.loaded), so the next `require` reads the updated files. False when that fails.
    /// </summary>
    public bool ReloadPak()
    {
        try
        {
            List<string> modules = new List<string>(mScripts.Keys);
            ClearLuaPak();
            LuaScriptMgr mgr = Singleton<LuaScriptMgr>.Instance;
            for (int i = 0; i < modules.Count; i++)
            {
                mgr.DoString("package.loaded[\"" + modules[i].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"] = nil");
            }
            InstallSearcher();
            QLog.Log("[keypath] LuaLoader.ReloadPak: {0} modules unloaded", modules.Count);
            return true;
        }
        catch (Exception e)
        {
            QLog.LogError("LuaLoader.ReloadPak error: {0}", e.Message);
            return false;
        }
    }

    /// <summary>Releases the scripts held in memory.</summary>
    public void ClearLuaPak()
    {
        mScripts.Clear();
    }

    /// <summary>The number of scripts held in memory.</summary>
    public int GetLuaPakCount()
    {
        return mScripts.Count;
    }

    /// <summary>
    /// Copies the packaged scripts (StreamingAssets/scriptspak; pakName "" for all of them, else a
    /// file or folder under it) into the writable folder, over older copies: the first run and a
    /// reinstall start from the packaged scripts. Packaged files can only be listed where
    /// StreamingAssets is a folder; elsewhere nothing is copied and the scripts are read from the
    /// package. False when a copy fails.
    /// </summary>
    public bool ExportLuaPak(string pakName)
    {
        string relative = string.IsNullOrEmpty(pakName) ? ScriptRoot : ScriptRoot + "/" + pakName.Trim('/');
        string source = Path.Combine(Application.streamingAssetsPath, relative);
        bool ok = true;
        int count = 0;
        try
        {
            List<string> files = new List<string>();
            if (File.Exists(source))
            {
                files.Add(source);
            }
            else if (Directory.Exists(source))
            {
                files.AddRange(Directory.GetFiles(source, "*", SearchOption.AllDirectories));
            }
            string root = Application.streamingAssetsPath;
            for (int i = 0; i < files.Count; i++)
            {
                string rel = files[i].Substring(root.Length).Replace('\\', '/').TrimStart('/');
                if (FileHelperEx.WriteFile(File.ReadAllBytes(files[i]), CommonProxy.GetWritablePath(rel)))
                {
                    count++;
                }
                else
                {
                    ok = false;
                }
            }
        }
        catch (Exception e)
        {
            QLog.LogError("LuaLoader.ExportLuaPak {0} error: {1}", relative, e.Message);
            ok = false;
        }
        ClearLuaPak();
        QLog.Log("[keypath] LuaLoader.ExportLuaPak {0}: {1} files", relative, count);
        return ok;
    }

    /// <summary>
    /// The bytes of module name ("a.b", "a/b" or "a/b.lua"), from the writable copy or else the
    /// package; null when neither has it. path is the script's path under the roots.
    /// </summary>
    byte[] ReadScript(string name, out string path)
    {
        string file = name.Replace('\\', '/');
        if (file.EndsWith(".lua"))
        {
            file = file.Substring(0, file.Length - 4);
        }
        file = file.Replace('.', '/');
        path = ScriptRoot + "/" + file + ".lua";

        byte[] bytes;
        if (mScripts.TryGetValue(name, out bytes))
        {
            return bytes;
        }
        try
        {
            string writable = CommonProxy.GetWritablePath(path);
            if (File.Exists(writable))
            {
                bytes = File.ReadAllBytes(writable);
            }
            else
            {
                bytes = CommonProxy.readBytesFromAssets(path);
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning("LuaLoader: read {0} error: {1}", path, e.Message);
            bytes = null;
        }
        if (bytes != null)
        {
            mScripts[name] = bytes;
        }
        return bytes;
    }

    static bool IsBound()
    {
        return LuaBinder.register_over || (LuaBinder.binder_delgate_dic != null && LuaBinder.binder_delgate_dic.Count > 0);
    }

    // Puts the scriptspak searcher second in package.searchers (after package.preload), once per
    // Lua state.
    void InstallSearcher()
    {
        LuaState L = Singleton<LuaScriptMgr>.Instance.lua;
        if (mSearcherState == L)
        {
            return;
        }
        if (mReadFunction == null)
        {
            mReadFunction = ReadForLua;
        }
        L.BeginModule(null);
        L.RegFunction("__LuaLoader_Read", mReadFunction);
        L.EndModule();
        Singleton<LuaScriptMgr>.Instance.DoString(
            "local read = __LuaLoader_Read\n" +
            "__LuaLoader_Read = nil\n" +
            "local searchers = package.searchers or package.loaders\n" +
            "table.insert(searchers, 2, function(name)\n" +
            "  local chunk, path = read(name)\n" +
            "  if chunk == nil then return \"\\n\\tno file '\" .. path .. \"' in scriptspak\" end\n" +
            "  local f, err = (loadstring or load)(chunk, '@' .. path)\n" +
            "  if f == nil then error(string.format(\"error loading module '%s' from file '%s':\\n\\t%s\", name, path, err), 2) end\n" +
            "  return f, path\n" +
            "end)\n");
        mSearcherState = L;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ReadForLua(IntPtr L)
    {
        string name = LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TSTRING ? LuaInterface.ToLua.ToString(L, 1) : null;
        if (string.IsNullOrEmpty(name))
        {
            LuaDLL.lua_pushnil(L);
            LuaDLL.lua_pushstring(L, "?");
            return 2;
        }
        string path;
        byte[] bytes = Singleton<LuaLoader>.Instance.ReadScript(name, out path);
        if (bytes == null)
        {
            LuaDLL.lua_pushnil(L);
        }
        else
        {
            LuaScriptMgr.Push(L, bytes, bytes.Length);
        }
        LuaDLL.lua_pushstring(L, path);
        return 2;
    }
}
