/*
 * Splits plain-text HTTP responses. ParseToJson passes a status part and a data part to a
 * callback, and the two Velvito methods cut out the text between a start marker and an end marker.
 */
using UnityEngine;
using LitJson;

public class HTTPParser
{
    public delegate void HTTPParserCallback(string state_str, string json_str);

    public static void ParseToJson(string response, HTTPParserCallback callback)
    {
        string state = string.Empty;
        int idx = response.IndexOf("&");
        string state_str = string.Empty;
        string out_str = string.Empty;
        if(idx != -1)
        {
            state_str = response.Substring(0, idx);
            // The remainder keeps the '&', so the data is taken after the first '=' in it; with no
            // '=', IndexOf returns -1 and the whole remainder, '&' included, is passed on.
            out_str = response.Substring(idx);
        }
        else
        {
            // Without '&', up to the first seven characters are the status and the data is empty.
            state_str = response.Substring(0, Mathf.Min(7, response.Length));
            callback.Invoke(state_str, string.Empty);
            return;
        }
        idx = out_str.IndexOf("=");
        state = out_str.Substring(idx + 1);
        callback.Invoke(state_str, state);
        
    }
    public static string ParseVelvitoLua(string data)
    {
        int luaIndex = data.IndexOf("velvito_lua_start:");
        // 18 here and 19 below are the lengths of the start markers, so extraction begins right
        // after the colon.
        luaIndex += 18;
        int luaIndexEnd = data.IndexOf("velvito_lua_end");
        return data.Substring(luaIndex, luaIndexEnd - luaIndex);
    }
    public static string ParseVelvitoJson(string data)
    {
        int luaIndex = data.IndexOf("velvito_json_start:");
        luaIndex += 19;
        int luaIndexEnd = data.IndexOf("velvito_json_end");
        return data.Substring(luaIndex, luaIndexEnd - luaIndex);
    }
}
