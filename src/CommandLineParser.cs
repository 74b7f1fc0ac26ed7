/*
 * Parses arguments of the form --key=value into a static map shared across the process, which
 * callers then read back with GetValue. Tokens are split on single spaces, starting from the first
 * "--".
 */
using System.Collections.Generic;

public class CommandLineParser
{
    public CommandLineParser()
    {
    }

    /// <summary>
    /// Static and shared by every caller; parsing the same key again keeps the last value.
    /// </summary>
    public static Dictionary<string, string> m_command_map = new Dictionary<string, string>();
    public static string m_luaScript_path = string.Empty;

    /// <summary>
    /// The finalizer clears static state, so collecting any instance empties the shared map.
    /// </summary>
    ~CommandLineParser()
    {
        m_command_map.Clear();
        m_command_map = new Dictionary<string, string>();

        m_luaScript_path = string.Empty;
    }
    
    public static bool ParseCommandLine(string line_str)
    {
        // Everything before the first "--" is skipped; a string with no "--" fails at once without
        // touching the map.
        int sIndex = line_str.IndexOf("--");
        if (sIndex == -1) return false;
        string cmdLineStr = line_str.Substring(sIndex);

        List<string> line_strings = new List<string>();
        while (true) 
        {
            int startIndex = cmdLineStr.IndexOf("--");
            int spaceIndex = cmdLineStr.IndexOf(" ", startIndex + 1);
            int len = spaceIndex - startIndex;
            // A chunk with no further "--" ends the scan, so text between arguments that lacks
            // "--" is dropped.
            if (startIndex == -1)
            {
                break;
            }
            if (spaceIndex == -1)
            {
                // The last argument runs to the end of the string.
                len = cmdLineStr.Length - startIndex;
            }
            // For "app --lua=main.lua --debug=1" this yields "--lua=main.lua" and then
            // "--debug=1".
            string cmdCont = cmdLineStr.Substring(startIndex, len);
            line_strings.Add(cmdCont);
            if (spaceIndex == -1) 
            {
                break;
            }
            cmdLineStr = cmdLineStr.Substring(spaceIndex + 1);
        }

        foreach (string iter in line_strings)
        {
            if (!iter.StartsWith("--"))
            {
                return false;
            }

            string sub_line_str = string.Empty;
            sub_line_str = iter.Substring(2);

            int token_pos = sub_line_str.IndexOf('=');
            // A token with no '=' fails the whole parse, but pairs stored before it stay in the
            // map.
            if (token_pos == -1) 
            {
                return false;
            }

            string key = sub_line_str.Substring(0, token_pos);
            // Only the first '=' splits, so "--a=b=c" stores a as key and "b=c" as value.
            string value = sub_line_str.Substring(token_pos + 1);

            m_command_map[key] = value;
        }

        return true;
    }

    public static string GetValue(string key)
    {
        if (m_command_map.ContainsKey(key))
        {
            return m_command_map[key];
        }

        // A missing key gives an empty string rather than null.
        return string.Empty;
    }
}
