/*
 * Loads one shader asset bundle through a batch loader and passes all objects in it to
 * OnAllShaderLoad. LoadAllShader creates a batch named "AllShaderLoad" and lets createShaderAsset
 * add one dependent loader for "shader/<name>.unity3d". It then either clears the batch when
 * nothing was queued or inserts it. When the batch finishes, LoadAllShaderComplete walks its
 * loaders and LoadShaderAsset calls LoadAll on each main loader, stores the result in AllShader
 * and raises the callback. After the batch passes the validity check, each exit path lowers
 * BatchRefCount once.
 */
using UnityEngine;
using System;
using LuaInterface;

/// <summary>
/// 游戏加载完成后加载所有需要的shader！
/// 主要目的：减少同屏后由于shader加载造成的卡顿和一些相关操作
/// </summary>

public class AllShaderLoadManagerEx : Singleton<AllShaderLoadManagerEx>
{
    /// <summary>
    /// Holds the objects from the latest LoadShaderAsset call; every call replaces the whole array.
    /// </summary>
    public UnityEngine.Object[] AllShader;

    public delegate void AllShaderLoad(UnityEngine.Object[] AllShader);

    public AllShaderLoad OnAllShaderLoad;

    public delegate void AllShaderDownloadComplete();

    public AllShaderDownloadComplete OnAllShaderDownloadComplete;

    /// <summary>
    /// 加载所有shader的AB
    /// </summary>
    /// <param name="shaderAssetName">AbAssetName.</param>

    public void LoadAllShader(string shaderAssetName)
    {
        // LoadAllShaderComplete is registered here as the batch's completion callback, so it runs
        // after the queued loaders finish.
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(LoadAllShaderComplete);
        //批处理的名字：
        batch.SetBatchName("AllShaderLoad");

        // When createShaderAsset returns false, the batch is neither cleared nor inserted.
        if (createShaderAsset(ref shaderAssetName, ref batch))
        {
            //没有添加资源到批处理中就清理，要不然批处理不会调用完成
            if (batch.totalDependentAssetNumInQueue < 1)
            {
                WWWLoaderBatch.ClearBatch(batch);
            }
            else
            {
                batch.CmpInsertElementToBatch();
            }
        }
    }

    //创建shader的asset
    private bool createShaderAsset(ref string shaderAssetName, ref WWWLoaderBatch batch)
    {
        AssetPRI assetpri = AssetPRI.DownloadPRI_High;

        string path = shaderAssetName;
        //文件名：
        CommonConst.StringBuffer.Length = 0;
        // The shared buffer is emptied on the line above so that no earlier text ends up in front.
        // For example, the name "common" becomes "shader/common.unity3d" before GetAssetPath
        // resolves it.
        CommonConst.StringBuffer.AppendFormat("shader/{0}.unity3d",path);
        path = CommonConst.StringBuffer.ToString();
        if (path != null)
        {
            string assetPath = CommonProxy.GetAssetPath(path);
            DependentWWWAssetLoader dependentLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, assetPath, null, null, assetpri);
            // The bare shader name is stored as the main loader's only asset parameter.
            // LoadAllShaderComplete treats a loader without parameters as invalid.
            dependentLoader.MainLoader.assetParams.Clear();
            dependentLoader.MainLoader.assetParams.Add(shaderAssetName);
            return true;
        }
        return false;
    }

    /// <summary>
    /// all shader加载完成的时候回调.
    /// </summary>
    /// <param name="LoaderBatch">Loader batch.</param>
    public void LoadAllShaderComplete(WWWLoaderBatch LoaderBatch)
    {
        // An invalid batch returns here before BatchRefCount is touched.
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }
        int num = LoaderBatch.dependentLoaderQueue.Count;
        //Resident资源里只有shader
        //shader资源只添加了主鞥资源，没有子资源
        //所以遍历所有DependentWWWAssetLoader即可
        for (int i = 0; i < num; i++)
        {
            DependentWWWAssetLoader dependentLoader = LoaderBatch.dependentLoaderQueue[i];
            // A null loader or a loader without parameters ends the walk early. The reference
            // count is still lowered once, and later loaders in the queue are skipped.
            if (dependentLoader == null || dependentLoader.MainLoader.assetParams == null || dependentLoader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;
                return;
            }
            WWWLoader mainAssetLoader = dependentLoader.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {
                LoadShaderAsset(ref mainAssetLoader);
            }
        }
        LoaderBatch.BatchRefCount--;
    }

    //加载shader的asset后调用回调
    public void LoadShaderAsset(ref WWWLoader mainAssetLoader)
    {
        // LoadAll returns every object in the loaded bundle, and all of them are handed to
        // OnAllShaderLoad at once.
        AllShader = mainAssetLoader.LoadAll();
        OnAllShaderLoad(AllShader);
    }

}
