/*
 * Scans the android effect asset bundles under StreamingAssets, loads each effect prefab one at a
 * time through the scene effect manager, and walks each loaded hierarchy to note prefabs whose
 * renderers lack a material or main texture, or that hold an inactive object. checkMissEffect
 * clears the three shared static lists, fills file_list with relative prefab paths and arms the
 * loop. OnUpdate must then be called repeatedly. It spawns one effect only after the previous one
 * has reported back through FXCreateSuccess, which sets the flag again. Once file_list is empty,
 * the two result lists are written to log files under effect_check_file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using System;

public class EffectCheckTest : Singleton<EffectCheckTest> {
    //缺失材质或贴纸的特效prefab
   
    public static List<string> miss_mat_prefab_list = new List<string>();
    //存在active为false的升级尾巴prefab
    public static List<string> active_prefab_list = new List<string>();
    //整个目录下的prefab镜像文件
    public static List<string> file_list = new List<string>();

    public static bool mIsUpdate = false;
    public SceneFx.mSuccessCallBack mSuccCallBack;
    #region 逻辑语句
    //检查整个界面中出现丢材质或者贴纸的情况
    public void checkMissEffect()
    {
        string objFolder = "android";
        QLog.Log("checkMissEffect  正在检查中...");

        miss_mat_prefab_list.Clear();
        active_prefab_list.Clear();
        file_list.Clear();

        // The search is recursive and relative to the process's current directory, so it only
        // finds files when run from the folder that holds StreamingAssets.
        string[] f = Directory.GetFiles("StreamingAssets/assetbundle/" + objFolder + "/effect/", "*.prefab.unity3d", SearchOption.AllDirectories);

        // Every spawned effect is parented under this Checker object, and setting the flag lets
        // the next OnUpdate spawn the first effect.
        obj = new GameObject("Checker");
        mIsCreateSucc = true;
        for (int i = 0; i < f.Length; ++i)
        {
            // Backslashes are normalised first so the prefix replacement also matches Windows
            // paths. For example,
            // "StreamingAssets/assetbundle/android/effect/fx/hit.prefab.unity3d" becomes "fx/hit".
            string strPath = f[i].Replace(@"\", "/");
            strPath = strPath.Replace("StreamingAssets/assetbundle/" + objFolder + "/effect/", string.Empty);
            strPath = strPath.Replace(".prefab.unity3d", string.Empty);
            // Duplicate paths are skipped so each prefab is loaded only once.
            if (!file_list.Contains(strPath)) { file_list.Add(strPath); }
        }
        mIsUpdate = true;
    }

    private bool mIsCreateSucc;

    public GameObject obj;
    public void OnUpdate()
    {
        // This flag allows only one effect to be in flight at a time. If FXCreateSuccess is never
        // called for an effect, the scan stops at that effect.
        if (mIsCreateSucc)
        {
            mIsCreateSucc = false;

            // Once every path has been consumed, the flag stays false, so the two log files are
            // written only once per scan.
            if (file_list.Count == 0 )
            {
                if(!CreateTargetFolder())
                {
                    return;
                }
                FileStream fileStream = new FileStream("effect_check_file/playing_miss_mat_prefab.log", FileMode.Create);
                StreamWriter sw = new StreamWriter(fileStream, Encoding.UTF8);
                foreach (var str in miss_mat_prefab_list)
                {
                    // Only the text before the first space is written. A recorded name "a b"
                    // appears in the log as "a".
                    if (str.Contains(" "))
                    {
                        sw.Write(str.Substring(0, str.IndexOf(" ")) + "   丢失了材质或贴图\n");
                    }
                    else
                        sw.Write(str + "   丢失了材质或贴图\n");
                }
                sw.Close();
                fileStream.Close();
                QLog.Log("检测成功，文件生成在effect_check_file/playing_miss_mat_prefab.log！！！");


                fileStream = new FileStream("effect_check_file/playing_active_prefab.log", FileMode.Create);
                sw = new StreamWriter(fileStream, Encoding.UTF8);
                foreach (var str in active_prefab_list)
                {
                    if (str.Contains(" "))
                    {
                        sw.Write(str.Substring(0, str.IndexOf(" ")) + "   存在active为false\n");
                    }
                    else
                        sw.Write(str + "   存在active为false\n");
                }
                sw.Close();
                fileStream.Close();
                QLog.Log("检测成功，文件生成在effect_check_file/playing_active_prefab.log！！！");
            }
            else
            {
                // The loop exits on its first pass, so it just takes the first remaining path in
                // list order.
                string temp = string.Empty;
                foreach (var str in file_list)
                {
                    temp = str;
                    break;
                }
                file_list.Remove(temp);
                QLog.Log(temp);
                SceneFx fx = CSceneFxManager.GetInstance().CreateSceneFx();
                // FXCreateSuccess is passed as the completion callback. It inspects the effect and
                // sets the flag again so the next OnUpdate moves on.
                fx.Create(temp, new Vector3(0f, 0f, 0f), SceneFx.SceneFxType.PlayOnceDestroy, FxWeight.DestroyOnLoad, FXCreateSuccess);

                fx.GetGameobject().transform.parent = obj.transform;
            }
        }
    }

    public void FXCreateSuccess(SceneFx fx)
    {
        // The effect object is passed as both node and root, so a problem found anywhere in the
        // tree is recorded under the root's name.
        process(fx.GetGameobject(), fx.GetGameobject());
        // Effects that were flagged for a missing material are not destroyed and stay under the
        // Checker object. All the others are destroyed at once.
        if (!miss_mat_prefab_list.Contains(fx.GetGameobject().name))
        {
            fx.Destroy();
            fx = null;
        }
        mIsCreateSucc = true;
    }

    #endregion

    #region 逻辑操作函数
    /// <summary>
    /// Checks one node and then recurses into its children. MeshRenderer, LineRenderer,
    /// TrailRenderer and an enabled particle renderer each get three tests, and any failure adds
    /// the root name once to miss_mat_prefab_list. The tests are a null shared material, a shader
    /// whose name contains InternalErrorShader, and a material that has a _MainTex property but no
    /// main texture. The third test is skipped for shaders whose name contains
    /// T1/Particles/TransparentRim.
    /// </summary>
    private void process(UnityEngine.Object obj, UnityEngine.Object root)
    {
        GameObject g = obj as UnityEngine.GameObject;
        GameObject r = root as UnityEngine.GameObject;

        String rootName = r.name;

        ParticleSystem p = g.GetComponent<ParticleSystem>();
        MeshRenderer m = g.GetComponent<MeshRenderer>();
        LineRenderer line = g.GetComponent<LineRenderer>();
        TrailRenderer trail = g.GetComponent<TrailRenderer>();


        //首先判断是不是有升级的尾巴
        if (!g.activeSelf)
        {
            if (!active_prefab_list.Contains(rootName))
            {
                active_prefab_list.Add(rootName);
            }
        }


        if (m != null)
        {
            if (m.sharedMaterial == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (m.sharedMaterial != null && m.sharedMaterial.shader.name.Contains("InternalErrorShader"))
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            // This test runs only on a valid, non-error shader. It excludes TransparentRim
            // shaders, and it requires the material to declare _MainTex before a missing texture
            // counts.
            if (m.sharedMaterial != null && !m.sharedMaterial.shader.name.Contains("InternalErrorShader")
                && (!m.renderer.sharedMaterial.shader.name.Contains("T1/Particles/TransparentRim"))
                && m.renderer.sharedMaterial.HasProperty("_MainTex") && m.sharedMaterial.mainTexture == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
        }

        if (line != null)
        {
            if (line.sharedMaterial == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (line.sharedMaterial != null && line.sharedMaterial.shader.name.Contains("InternalErrorShader"))
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (line.sharedMaterial != null && !line.sharedMaterial.shader.name.Contains("InternalErrorShader")
                && (!line.renderer.sharedMaterial.shader.name.Contains("T1/Particles/TransparentRim"))
                && line.renderer.sharedMaterial.HasProperty("_MainTex") && line.sharedMaterial.mainTexture == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
        }

        if (trail != null)
        {
            if (trail.sharedMaterial == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (trail.sharedMaterial != null && trail.sharedMaterial.shader.name.Contains("InternalErrorShader"))
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (trail.sharedMaterial != null && !trail.sharedMaterial.shader.name.Contains("InternalErrorShader")
                && (!trail.renderer.sharedMaterial.shader.name.Contains("T1/Particles/TransparentRim"))
                && trail.renderer.sharedMaterial.HasProperty("_MainTex") && trail.sharedMaterial.mainTexture == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
        }

        // A particle system whose renderer is disabled is not checked at all.
        if (p != null && p.renderer.enabled)
        {
            if (p.renderer.sharedMaterial == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (p.renderer.sharedMaterial != null && p.renderer.sharedMaterial.shader.name.Contains("InternalErrorShader"))
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {
                    miss_mat_prefab_list.Add(rootName);
                }
            }
            if (p.renderer.sharedMaterial != null && !p.renderer.sharedMaterial.shader.name.Contains("InternalErrorShader")
                &&(!p.renderer.sharedMaterial.shader.name.Contains("T1/Particles/TransparentRim"))
                && p.renderer.sharedMaterial.HasProperty("_MainTex") && p.renderer.sharedMaterial.mainTexture == null)
            {
                if (!miss_mat_prefab_list.Contains(rootName))
                {

                    miss_mat_prefab_list.Add(rootName);
                    QLog.Log("Checker ----------");
                }
            }

        }
        // The root object r is passed on unchanged, so even deeply nested children report under
        // the top prefab's name.
        if (g.transform.childCount != 0)
        {
            for (int i = 0; i < g.transform.childCount; i++)
            {
                process(g.transform.GetChild(i).gameObject, r);
            }
        }
    }

    /// <summary>
    /// Returns false only if creating the folder throws. An existing folder is not an error for
    /// Directory.CreateDirectory.
    /// </summary>
    private bool CreateTargetFolder()
    {
        try
        {
            Directory.CreateDirectory("effect_check_file");
        }
        catch
        {
            return false;
        }

        return true;
    }
    #endregion
}
