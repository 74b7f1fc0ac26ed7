/*
 * Keeps a name-to-shader table filled from one bulk load, and falls back to a default shader on
 * lookups. Init routes ResCommon's shader lookups to FindShader. FindAll starts the bulk load, and
 * FindAllSuc fills the table, picks "T1/Default", caches common shaders, sets the completion flag
 * and runs the callback. Until that has happened, FindShader returns mDefaultShader, which may
 * still be null.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class ShaderManager : Singleton<ShaderManager>
{

    [DoNotToLua]
    public delegate void AllShaderFindComplete(Object[] allShader);
    [DoNotToLua]
    public AllShaderFindComplete OnAllShaderFind;
    private Shader mDefaultShader;
    private Dictionary<string, Shader> mShaderList = new Dictionary<string,Shader>();
    [DoNotToLua]
    public bool mAllShaderLoadComplete;

    [DoNotToLua]
    public delegate void ShaderFindComplete();
    [DoNotToLua]
    public ShaderFindComplete OnShaderFind;

    [DoNotToLua]
    public Shader CharacterTexShader;
    [DoNotToLua]
    public Shader CharacterEtcTranspartShader;
    [DoNotToLua]
    public Shader CharacterTranspartShader;
    [DoNotToLua]
    public Shader SceneTexShader;
    [DoNotToLua]
    public Shader UITranspartEtcUsingRShader;
    [DoNotToLua]
    public Shader UITranspartColorShader;

    public static ShaderManager GetInstance()
    {
        return Singleton<ShaderManager>.GetInstance();
    }

    [DoNotToLua]
    public void Init()
    {
        // After this, every shader lookup through ResCommon goes through this table.
        ResCommon.instance.findShader = Singleton<ShaderManager>.GetInstance().FindShader;
    }

    private void InitCommUseShader()
    {
        CharacterTexShader = FindShader("T1/Character/Unlit/Texture");
        CharacterEtcTranspartShader = FindShader("T1/Character/Etc/Unlit_Transparent");
        CharacterTranspartShader = FindShader("T1/Character/Unlit/Transparent");
        SceneTexShader = FindShader("T1/Scene/Unlit/Texture");
        UITranspartEtcUsingRShader = FindShader("T1/UI/Transparent_Colored_ETC_Alpha_using_R_channel");
        UITranspartColorShader = FindShader("Unlit/Transparent Colored");
    }

    [DoNotToLua]
    public void FindAll(string shaderAssetName, ShaderFindComplete onShaderFind = null)
    {
        QLog.Log("ShaderManager Load All");
        OnShaderFind = onShaderFind;
        AllShaderLoadManagerEx.GetInstance().LoadAllShader(shaderAssetName);
        // The completion handler is assigned after LoadAllShader is called.
        AllShaderLoadManagerEx.GetInstance().OnAllShaderLoad = FindAllSuc;
    }

    private void FindAllSuc(Object[] allShader)
    {
        QLog.Log("Shader Load Success");
        // A reload replaces the table. The default shader from an earlier load is kept, because it
        // is only chosen while null.
        mShaderList.Clear();
        if(allShader != null && allShader.Length > 0)
        {
            for (int i = 0; i < allShader.Length; i++)
            {
                Shader tmp = allShader[i] as Shader;
                if(tmp != null && tmp.name != null)
                {
                    // If two shaders share a name, the later one wins.
                    mShaderList[tmp.name] = tmp;
                    if(mDefaultShader == null)
                    {
                        if(tmp.name.Equals("T1/Default"))
                        {
                            mDefaultShader = tmp;
                        }
                    }
                }
            }            
        }
        // Common shaders are resolved only once the table is full. Missing names get the default
        // shader and log a warning.
        InitCommUseShader();
        mAllShaderLoadComplete = true;
        if(OnShaderFind != null)
        {
            OnShaderFind();
        }
    }

    public Shader FindShader(string shaderName)
    {
        if(!string.IsNullOrEmpty(shaderName))
        {
            Shader judge;
            if (mShaderList.TryGetValue(shaderName, out judge))
            {
                return judge;
            }            
        }
        // A null or empty name also ends here with a warning.
        QLog.LogWarning("cann't find {0} ! use defaultshader !", shaderName);
        return mDefaultShader;        
    }

    public Shader GetDefaultShader()
    {
        return mDefaultShader;
    }

    [DoNotToLua]
    public void AddShader(Shader shader)
    {
        if(shader != null && shader.name != null)
        {
            // A shader with the same name is overwritten. The Clear in FindAllSuc drops shaders
            // added before a bulk load finishes.
            mShaderList[shader.name] = shader;
        }        
    }

    public bool CheckAllShaderLoadComplete()
    {
        return mAllShaderLoadComplete;
    }
}
