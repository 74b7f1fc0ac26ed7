/*
 * Loads a Unity scene from an asset bundle. LoadScene queues the bundle that TerrainHelper names
 * for the scene, LoadSceneComplete finds the loader tagged with LoadingSceneName, and
 * LoadSceneAsset loads that loader's contents and starts a coroutine that loads the level
 * asynchronously. When the level is done, OnSceneLoad runs and TerrainHelper's
 * mLoadUnitySceneComplete is set; a failed bundle load reports through OnSceneLoadFail instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StatManager;

public class SceneLoadManager : Singleton<SceneLoadManager>
{
    public delegate void SceneLoadComplete();
    public SceneLoadComplete OnSceneLoad = null;
    public SceneLoadComplete OnSceneLoadFail = null;

    /// <summary>
    /// Set by LoadScene; compared with each loader's parameter on completion and used as the level
    /// name passed to LoadLevelAsync.
    /// </summary>
    public string LoadingSceneName = string.Empty;

    public void LoadScene(string sceneName)
    {
        QLog.Log("[key-path] [ChangeScene] 2.1.1 - Load scene unity file begin {0}", sceneName);
        StatManager.PerformanceModule.Instance.ProccessMemMark("[ChangeScene]  LoadUnityScene Begin:");

        LoadingSceneName = sceneName;
        WWWLoaderBatch.BatchComplete batchComplete = LoadSceneComplete;
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(batchComplete);
        batch.SetBatchName("SceneLoad");
        if (createSceneAsset(sceneName, batch))
        {
            if (batch.totalDependentAssetNumInQueue < 1)
            {
                WWWLoaderBatch.ClearBatch(batch);
            }
            else
            {
                // A failed load raises no batch event; it is seen when its loader completes.
                batch.eachLoaderCompleteEvent = () =>
                {
                    // The lambda captures this batch and this scene name; it reports failure on a
                    // loader completion once the batch has an error loader, and otherwise does
                    // nothing.
                    if (batch._isErrorLoaderExist)
                    {
                        QLog.LogWarning("[ChangeScene] scene bundle of {0} failed to load", sceneName);
                        if (OnSceneLoadFail != null)
                        {
                            OnSceneLoadFail();
                        }
                    }
                };
                batch.CmpInsertElementToBatch();
            }
        }
    }

    /// <summary>
    /// Queues one high-priority loader for the bundle path that TerrainHelper gives for the scene,
    /// tagged with the scene name at parameter index 0; returns false only for a null name.
    /// </summary>
    bool createSceneAsset(string sceneName, WWWLoaderBatch batch)
    {
        AssetPRI priority = AssetPRI.DownloadPRI_High;

        if (sceneName != null)
        {
            String bundleName = TerrainHelper.GetInstance().GetSceneFileBundle(sceneName);
            string url = CommonProxy.GetAssetPath(bundleName);
            DependentWWWAssetLoader loader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, priority, false);
            loader.MainLoader.assetParams.Clear();
            loader.MainLoader.assetParams.Add(sceneName);
            return true;
        }
        return false;
    }

    public void LoadSceneComplete(WWWLoaderBatch LoaderBatch)
    {
        //check valid, only care about the main loader
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }

        // A loader without parameters releases the batch and ends the scan early; otherwise the
        // batch is released once, after the scan.
        for (int i = 0, icount1 = LoaderBatch.dependentLoaderQueue.Count; i < icount1; i++)
        {
            DependentWWWAssetLoader loader = LoaderBatch.dependentLoaderQueue[i];
            if (loader == null || loader.MainLoader.assetParams == null || loader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;

                return;
            }

            WWWLoader mainAssetLoader = loader.GetMainAssetLoader();
            if (mainAssetLoader != null && mainAssetLoader.assetParams[0].Equals(LoadingSceneName))
            {
                LoadSceneAsset(ref mainAssetLoader);
            }
        }

        LoaderBatch.BatchRefCount--;
    }

    public void LoadSceneAsset(ref WWWLoader mainAssetLoader)
    {
        mainAssetLoader.LoadAll();

        // The level load starts after LoadAll. The end log below is written as soon as the
        // coroutine starts, before the level has finished loading.
        CommonProxy.StartCoroutineFunc(loadscene(LoadingSceneName));

        QLog.Log("[key-path] [ChangeScene] 2.1.2 - Load scene unity file end");
        StatManager.PerformanceModule.Instance.ProccessMemMark("[ChangeScene]  LoadUnityScene End: ");
    }

    private IEnumerator loadscene(string scene)
    {
        AsyncOperation async = Application.LoadLevelAsync(scene);
        // Waits one frame, then checks isDone once per frame.
        yield return null;

        while (!async.isDone)
        {
            yield return null;
        }

        // OnSceneLoad is invoked without a null check and before the TerrainHelper flag is set, so
        // a handler that reads the flag does not yet see it set by this load.
        OnSceneLoad();
        TerrainHelper.GetInstance().mLoadUnitySceneComplete = true;
        yield break;
    }


}
