/*
 * Singleton component, created on first use, that takes a Lua function, calls it once with no
 * arguments and then disposes it.
 */
using UnityEngine;
using LuaInterface;

public class UluaTestHelp : MonoBehaviour
{

    protected static UluaTestHelp mInstance;

    public static UluaTestHelp Instance
    {
        get
        {
            // The first access builds a GameObject that survives scene loads and attaches this
            // component to it.
            if (mInstance == null)
            {
                GameObject go = new GameObject();
                GameObject.DontDestroyOnLoad(go);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                mInstance = go.AddComponent<UluaTestHelp>();
                go.name = "TerrainHelper";
            }
            return mInstance;
        }
    }
    public delegate void VoidDelegate();
    public void TestFunCallBack(LuaFunction CallBack)
    {
        Function_test_callBack = CallBack;
        Function_test_callBack.Call();
        Function_test_callBack.Dispose();
    }
    public LuaFunction Function_test_callBack;
}
