// Part of the Unity engine stand-in: AsyncOperation and its requests (done at the start of the frame after the one that made them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An operation that completes at the start of the next frame the player loop runs (its completion action, if
    /// any, runs then). A level load with allowSceneActivation = false waits at progress 0.9 until it is set true.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        internal int m_ReadyFrame;
        internal bool m_Done;
        internal Action m_OnComplete;
        internal bool m_WaitsForActivation;

        public AsyncOperation() { }

        internal AsyncOperation(Action onComplete, bool waitsForActivation = false)
        {
            m_OnComplete = onComplete;
            m_WaitsForActivation = waitsForActivation;
            m_ReadyFrame = Time.frameCount + 1;
            lock (s_Pending) s_Pending.Add(this);
        }

        /// <summary>An operation that is already done (e.g. a synchronous result wrapped as a request).</summary>
        internal static T Completed<T>(T op) where T : AsyncOperation
        {
            op.m_Done = true;
            return op;
        }

        public bool isDone => m_Done;

        public float progress => m_Done ? 1f : (m_WaitsForActivation && Time.frameCount >= m_ReadyFrame ? 0.9f : 0f);

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Called by the player loop at the start of each frame.</summary>
        internal static void CompleteDue()
        {
            AsyncOperation[] due;
            lock (s_Pending)
            {
                if (s_Pending.Count == 0) return;
                due = s_Pending.FindAll(o => Time.frameCount >= o.m_ReadyFrame && (!o.m_WaitsForActivation || o.allowSceneActivation)).ToArray();
                foreach (AsyncOperation o in due) s_Pending.Remove(o);
            }
            foreach (AsyncOperation o in due)
            {
                try { o.m_OnComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                o.m_Done = true;
            }
        }

        internal static void ClearAll()
        {
            lock (s_Pending) s_Pending.Clear();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(Action onComplete) : base(onComplete) { }

        /// <summary>The bundle once the request is done; null before.</summary>
        public AssetBundle assetBundle => isDone ? m_Bundle : null;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal Object[] m_AllAssets;

        internal AssetBundleRequest(Action onComplete) : base(onComplete) { }

        public Object asset => isDone ? m_Asset : null;
        public Object[] allAssets => isDone ? m_AllAssets : null;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        internal ResourceRequest(Action onComplete) : base(onComplete) { }

        public Object asset => isDone ? m_Asset : null;
    }
}
