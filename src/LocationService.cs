/*
 * Bridges GPS location to Lua on Android by calling methods on the current Unity player activity
 * through JNI. Each call looks the activity up again via UnityPlayer.currentActivity, so these
 * methods depend on that activity defining the named Java methods. Lua registers one callback with
 * SetCallBack. Each update call reads latitude and longitude, passes them to that callback, and
 * then clears the activity's pending-update flag.
 */
using UnityEngine;
using LuaInterface;

public class LocationService : Singleton<LocationService> {
	public LocationService() {}

	LuaFunction update_mCallback = null;


	public static LocationService GetInstance()
	{
		QLog.Log (">>>>>>>>>>>>> get LocationService instance!!!");
		return Singleton<LocationService>.GetInstance();
	}

	public bool isLocatingPermitted(){
		return true;
	}

	public bool isLocatingDenied(){
		return true;
	}

	public void startUpdatingLocation(){
		QLog.Log (">>>>>>>>>>>>> start update location !!!");
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("startUpdatingLocation");
	}

	public void stopUpdatingLocation(){
		QLog.Log (">>>>>>>>>>>>> stop update location !!!");
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("stopUpdatingLocation");
	}

	public Vector2 getGPSLocation(){
		QLog.Log (">>>>>>>>>>>>> get GPS Location !!!");
		// Latitude goes in x and longitude in y, and calcGPSDistance passes each point's x and y
		// in that same order.
		Vector2 GPSLocation = new Vector2 (0.0f, 0.0f);
		float latitude = getGPSLatitude ();
		float longitude = getGPSLongitude ();
		GPSLocation.x = latitude;
		GPSLocation.y = longitude;
		return GPSLocation;
	}

	public float getGPSLatitude(){
		QLog.Log (">>>>>>>>>>>>> get GPS Latitude !!!");
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		double latitude = jo.Call<double>("getLatitude");
		// The Java double is narrowed to float, which keeps only about seven significant digits.
		return (float)latitude;
	}

	public float getGPSLongitude(){
		QLog.Log (">>>>>>>>>>>>> get GPS longitude !!!");
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		double longitude = jo.Call<double>("getLongitude");
		return (float)longitude;
	}

	public void _update(){
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		bool isUpdate = jo.Call<bool> ("isPendingUpdate");
			float latitude = getGPSLatitude ();
			float longitude = getGPSLongitude ();
			if (update_mCallback != null) {
				update_mCallback.Call (latitude, longitude);
			}
			Debug.LogError("setPendingUpdate");
			// Clears the Java-side pending flag after the callback has run, and does so whether or
			// not a callback is set.
			jo.Call ("setPendingUpdate", new object[]{false});
	}

	public void update(){
		_update ();
	}

	public float calcGPSDistance(Vector2 pa, Vector2 pb){
		QLog.Log (">>>>>>>>>>>>> calculate the GPS distance !!!");
		double distance = 0;
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// The distance itself is computed by the activity's Java method. Only the double result is
		// narrowed to float here.
		distance = jo.Call<double>("calcGPSDistance", pa.x, pa.y, pb.x, pb.y);
		return (float)distance;
	}

	public void SetCallBack(LuaFunction callback){
		QLog.Log (">>>>>>>>>>>>> set callback function !!!");
		if (update_mCallback != null) {
			update_mCallback = null;
		}
		// Only one callback is held at a time, so a new one replaces the old one.
		update_mCallback = callback;
	}

	public void UnsetCallBack(LuaFunction callback){
		QLog.Log (">>>>>>>>>>>>> unset callback function !!!");
		// Clears whatever callback is currently set, without comparing it to the argument.
		if (update_mCallback != null) {
			update_mCallback = null;
		}
	}
}
