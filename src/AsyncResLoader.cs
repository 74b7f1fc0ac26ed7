// 统一异步加载接口，需要加载的通过回调返回加载好的数据
using System;
using UnityEngine;
using LuaInterface;

public class AsyncResLoader
{
    /// <summary>
    /// Asks for each named texture: hits come from CharacterSpawnManager's common texture cache,
    /// misses become dependent loaders on one batch, and the Lua callback receives a Texture2D
    /// array. A null or empty list or a null callback returns with no callback.
    /// </summary>
    public static void AsyncLoadCommTexFromLua(string[] resList, LuaFunction loadCallBack)
    {
        if (resList == null || resList.Length <= 0 || loadCallBack == null)
        {
            return;
        }

        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(AssetLoadingCommTexComplete, null, null, null);
        batch.SetBatchName("AsyncLoadResFromLua");
        batch.batchParams.Clear();

        // Layout relied on by AssetLoadingCommTexComplete: index 0 holds the callback, then one
        // entry per requested name in request order, prefixed "incache:" when it was already
        // cached.
        batch.batchParams.Add(loadCallBack);

        // Filled in hit order; it is only passed on when every name hit, so its order then matches
        // resList.
        Texture2D[] cacheTextures = new Texture2D[resList.Length];
        int cacheTextureIndex = 0;
        for ( int i = 0; i < resList.Length; ++i)
        {
            Texture2D cache = CharacterSpawnManager.GetInstance().GetCommTexture2D(resList[i]);
            if ( cache != null)
            {
                batch.batchParams.Add("incache:" + resList[i]);
                cacheTextures[cacheTextureIndex] = cache;
                ++cacheTextureIndex;
            }
            else
            {
                batch.batchParams.Add(resList[i]);
                string resPath = Util.GetAssetPath(resList[i]);
                DependentWWWAssetLoader loader = BatchManager.instance.AddDependentLoaderToBatch(batch, resPath, null, null, AssetPRI.DownloadPRI_Common, true);
            }
        }

        // If every name hit, for example 3 names and 3 hits, the callback runs right away and the
        // batch is released instead of being inserted.
        if (cacheTextureIndex == resList.Length)
        {
            loadCallBack.Call(cacheTextures);
            -- batch.BatchRefCount;
        }
        else
        {
            batch.CmpInsertElementToBatch();
        }
    }

    /// <summary>
    /// Rebuilds results in request order: cached entries are read again from the cache, and each
    /// miss takes the next loader in dependentLoaderQueue, whose texture is then cached. Example:
    /// [cb, "incache:a", "b", "c"] gives a from the cache, b from loader 0 and c from loader 1.
    /// </summary>
    public static void AssetLoadingCommTexComplete(WWWLoaderBatch batch)
    {
        if ( !WWWLoaderBatch.CheckBatchValid(batch))
            return;

        int i = 0;
        int num = batch.batchParams.Count;

        // Two or fewer params means no names were queued; the batch is still released.
        if (num <= 1)
        {
            --batch.BatchRefCount;
            QLog.LogWarning("AssetLoadingCommTexComplete: Invalid param count !!!");
            return;
        }

        LuaFunction loadCallBack = batch.batchParams[0] as LuaFunction;
        if (loadCallBack == null)
        {
            --batch.BatchRefCount;
            QLog.LogWarning("AssetLoadingCommTexComplete: luaCallBack is Null !!!");
            return;
        }

        Texture2D[] results = new Texture2D[num - 1];
        int resIndex = 0;
        for ( i = 1; i < num; ++i)
        {
            string resPath = batch.batchParams[i] as string;
            if ( resPath.StartsWith("incache:"))
            {
                resPath = resPath.Replace("incache:", string.Empty); 
                Texture2D cacheTexture = CharacterSpawnManager.GetInstance().GetCommTexture2D(resPath);
                results[i - 1] = cacheTexture;
            }
            else
            {
                DependentWWWAssetLoader dependentLoader = batch.dependentLoaderQueue[resIndex];
                WWWLoader loader = dependentLoader.GetMainAssetLoader();
                Texture2D texture = loader.assetBundle.mainAsset as Texture2D;
                CharacterSpawnManager.GetInstance().AddCommTexture2D(resPath, texture);
                results[i - 1] = texture;
                ++resIndex;
            }
        }

        //call back to client
        loadCallBack.Call(results);

        // Each path past the validity check releases the batch exactly once.
        --batch.BatchRefCount;
    }
}
