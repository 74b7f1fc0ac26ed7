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

        public bool isDone => m_Done;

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
}
