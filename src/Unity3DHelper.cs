/*
 * Exposes Android device, storage, network, screen, clipboard and UI services to C# by forwarding
 * each call through Unity's JNI bridge to methods on the current Android activity. Every bridged
 * method repeats one pattern: load the UnityPlayer Java class, read its static currentActivity
 * field, invoke a named Java method on it, and convert the Java return value to the C# type. No
 * state is kept between calls, so the methods may be called in any order. The only shared wiring
 * is the static constructor, which hands the native heap query to CommonProxy.
 */
using UnityEngine;

public class Unity3DHelper
{
	/// <summary>
	/// Runs once, before the first static member access or instance creation of this class, and
	/// stores getNativeHeapAllocateSize in CommonProxy so code there can read native heap usage
	/// without referencing this class; until something touches Unity3DHelper, that delegate is not
	/// assigned here.
	/// </summary>
	static Unity3DHelper()
	{
		CommonProxy.getNativeHeapAllocateSizeFun = getNativeHeapAllocateSize;
	}


	/// <summary>
	/// Holds no instance state because every member is static; creating an instance only matters in
	/// that it triggers the static constructor if it has not run yet.
	/// </summary>
	public Unity3DHelper()
	{

	}

	/// <summary>
	/// The Java method name passed to Call must match a method on the activity exactly, including
	/// case, and the generic type argument must match its Java return type, since the JNI lookup
	/// uses the name and signature at call time; this holds for every bridged method in the class.
	/// </summary>
	public static int getNumberOfCPUCores()
	{
		// The class and activity references are looked up anew on every call and are not cached,
		// so each query costs a fresh JNI round trip.
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<int>("getNumberOfCPUCores");
	}

	public static int getCPUMaxFreqKHz()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<int>("getCPUMaxFreqKHz");
	}

	/// <summary>
	/// This is also the function registered with CommonProxy by the static constructor, so its
	/// result is what callers see through that delegate.
	/// </summary>
	public static float getNativeHeapAllocateSize()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java long is a byte count divided twice by 1024 in float arithmetic to give
		// megabytes; for example, 268435456 bytes becomes 262144 and then 256.0, and very large
		// counts lose low digits in the float conversion.
		return currentActivity.Call<long>("getNativeHeapAllocateSize")/1024f/1024f;
	}

	public static float getNativeHeapFreeSize()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<long>("getNativeHeapFreeSize")/1024f/1024f;
	}

	public static float getNativeHeapSize()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<long>("getNativeHeapSize")/1024f/1024f;
	}

	public static string getSdcardRootPath()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getSdcardRootPath");
	}

	/// <summary>
	/// Passes path as a Java string and receives a Java byte array converted into a C# byte[]; what
	/// a missing asset yields depends on the Java side.
	/// </summary>
	public static byte[] readBytesFromAssets(string path)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<byte[]>("readBytesFromAssets", path);
	}

	public static long getSDCardAvailaleSize()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<long>("getSDCardAvailaleSize");
	}

	public static bool checkSDCardUsable()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("checkSDCardUsable");
	}

	public static bool isWifiConnected()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("isWifiConnected");
	}

	public static bool is3GConnected()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("is3GConnected");
	}

	public static bool is2GConnected()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("is2GConnected");
	}

	public static bool is4GConnected()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("is4GConnected");
	}

	/// <summary>
	/// Forwards to the Java method openLink rather than one named jumpToLink; OpenBowser below
	/// forwards the same kind of url argument to a separate Java method.
	/// </summary>
	public static void jumpToLink(string url)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("openLink", url);
	}

	public static float getScreenWidth()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<float>("getScreenWidth");
	}

	public static float getScreenHeight()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<float>("getScreenHeight");
	}

	/// <summary>
	/// Makes two separate bridge calls, width first, and packs the results into a Vector2 with x as
	/// width and y as height.
	/// </summary>
	public static Vector2 getScreenSize()
	{
		float width = getScreenWidth ();
		float height = getScreenHeight ();
		return new Vector2 (width, height);
	}

	/// <summary>
	/// Same shape as getScreenSize, but built from the getScreenMetricsWidth and
	/// getScreenMetricsHeight queries instead of getScreenWidth and getScreenHeight.
	/// </summary>
	public static Vector2 getScreenPhysicsSize()
	{
		float width = getScreenMetricsWidth ();
		float height = getScreenMetricsHeight ();
		return new Vector2 (width, height);
	}

	public static float getScreenMetricsWidth()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<float>("getScreenMetricsWidth");
	}

	public static float getScreenMetricsHeight()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<float>("getScreenMetricsHeight");
	}

	public static float getScreenInches()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<float>("getScreenInches");
	}

	public static int getDPI()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<int>("getDPI");
	}

	public static string getMacAddress()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getMacAddress");
	}

	public static float get_memory_vail()
	{
		AndroidJavaClass athreeone = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = athreeone.GetStatic<AndroidJavaObject>("currentActivity");
		// Calls the Java method getVailMemory and applies the same bytes-to-megabytes division as
		// the native heap queries; for example, 1073741824 becomes 1024.0.
		return currentActivity.Call<long>("getVailMemory")/1024f/1024f;
	}

	public static string getSdkVersion()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getSdkVersion");
	}

	public static string getAndroidVersion()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getAndroidVersion");
	}

	/// <summary>
	/// Returns a fixed string without any bridge call, making it the only query here that does not
	/// reach the Android activity.
	/// </summary>
	public static string getDeviceSystemInfo()
	{
		return "android";
	}

	public static string getDeviceModel()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getDeviceModel");
	}

	public static string getDeviceId()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// Returns whatever the activity's getOsType method returns; the C# name and the Java
		// method name differ.
		return currentActivity.Call<string>("getOsType");
	}

	public static bool IsFileExist(string fileName)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("IsFileExist", fileName);
	}
	public static string getPackageName()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java method called is getPkgName.
		return currentActivity.Call<string>("getPkgName");
	}
	public static void showProgress(string msg)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showProgress", msg);
	}

	public static void popUpdateAlertView( string title, string message, string okString, string cancelString, string url)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// The five strings are passed positionally, so their order here must match the parameter
		// order of the Java popUpdateAlertView method.
		currentActivity.Call ("popUpdateAlertView", title, message, okString, cancelString, url);
	}

	/// <summary>
	/// showProgress and closeProgress are independent calls; nothing in this class tracks whether a
	/// progress display is currently open.
	/// </summary>
	public static void closeProgress()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("closeProgress");
	}

	public static string getManufacturer()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getManufacturer");
	}

	public static void copyToClipBoard( string text )
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("copyToClipBoard", text);
	}

	public static string getTextFormClipBoard()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<string>("getTextFormClipBoard");
	}

	public static int getBatteryLevel()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// This Java method name starts with a capital G, unlike most names bridged here, and must
		// stay that way to match.
		return currentActivity.Call<int>("GetBatteryLevel");
	}

	//打开原生崩溃报告界面
	public static void openCrashReport()
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("openCrashReport");
	}
	
	public static void OpenBowser(string url)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("OpenBowser", url);
	}

	public static void UpdateLibrary( string fileName )
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// Forwards the file name to the Java method updatePhoto.
		currentActivity.Call("updatePhoto", fileName);
	}

	public static bool ExportResourceFile(string filename, bool overwrite)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// The C# bool overwrite is marshalled as a Java boolean after filename; the returned bool
		// is whatever flag the Java side reports.
		return currentActivity.Call<bool>("exportResourceFile", filename, overwrite);
	}

	public static bool ExportResourceDirectory(string directoryName, bool overwrite)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<bool>("exportResourceDirectory", directoryName, overwrite);
	}

	public static bool ExportResourceFile2OtherPath(string sourceFileName, string desFileName, bool overwrite)
	{
		AndroidJavaClass unity3D = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity3D.GetStatic<AndroidJavaObject>("currentActivity");
		// Works like ExportResourceFile, but takes separate source and destination names, passed
		// in that order before the overwrite flag.
		return currentActivity.Call<bool>("exportResourceFile2OtherPath", sourceFileName, desFileName, overwrite);
	}
}
