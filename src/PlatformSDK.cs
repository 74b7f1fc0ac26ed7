/// <summary>
/// The bridge to the channel's platform SDK: one entry, CallPlatformFunc(function id, argument) → string.
/// No platform SDK runs here, so it answers as a stand-in: id 3 (the channel id, XDevice.getChannelId, sent
/// as channel_id with the mobile-config request) comes from the platform config, PlatformTable.common.channel_id
/// or else its ditch_name; every other id answers "".
/// </summary>
public class PlatformSDK : Singleton<PlatformSDK>
{
    const int FUNC_CHANNEL_ID = 3;

    public string CallPlatformFunc(int funcId, string arg)
    {
        if (funcId == FUNC_CHANNEL_ID)
            return ConfigString("channel_id") ?? ConfigString("ditch_name") ?? string.Empty;
        QLog.Log("PlatformSDK: no platform SDK, function {0}({1}) answers \"\"", funcId, arg);
        return string.Empty;
    }

    // PlatformTable.common.key (platform/platform.lua) as a string; null when unset or Lua is not up.
    static string ConfigString(string key)
    {
        try
        {
            LuaInterface.LuaTable common = LuaScriptMgr.Instance.GetLuaTable("PlatformTable.common");
            object v = common == null ? null : common[key];
            return v == null ? null : v is double d ? ((long)d).ToString() : v.ToString();
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
