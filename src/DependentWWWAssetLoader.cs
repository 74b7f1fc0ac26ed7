/*
 * Tracks one WWWLoader and reports its completion and failure from isDone and error.
 */
using UnityEngine;

/// <summary>
/// 加载依赖的WWW资源类。
/// </summary>
public class DependentWWWAssetLoader
{
    public WWWLoader MainLoader;

    /// <summary>
    /// Counts as failed whenever error is non-null, even before loading finishes; MainLoader must
    /// be assigned first or this throws.
    /// </summary>
    public bool _ContainLoadFail
    {
        get
        {
            if (null != MainLoader.error)
            {
                return true;
            }
            
            return false;
        }
    }

    public WWWLoader GetMainAssetLoader()
    {
        
        return MainLoader;
    }

    public bool IsCompleted()
    {
        return MainLoader.isDone;
    }
}
