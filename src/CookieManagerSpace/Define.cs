/*
 * Shared constants for cookie config files: a file ID, a format version, variable and section
 * names, a default file name, directories and a numeric seed.
 */
namespace CookieManagerSpace 
{
    /// <summary>
    /// Every member is a static field, not const, so any code can reassign it at runtime.
    /// </summary>
    public struct Define
    {
        //文件ID定义
        public static int WINCLIENT_COOKIE_FILE = 0x434F4F4B;//配置文件ID
        public static int SWINCLIENT_COOKIE_FILE = 0x434F4F4B;

        //版本定义
        public static int COOKIE_FILE_VERSION = 0x01;
        
        public static string COOKIE_VAR = "Cookies";
        public static string COOKIE_COMMON = "common";

        public static string COMMON_COOKIE_FILE = "common.cfg";
        public static string COOKIE_FILE_PATH = "./cookies/";
        public static string COOKIE_FILE = "/cookies/";


        public static uint CFGFILE_SEED = 2093059;
    }
}
