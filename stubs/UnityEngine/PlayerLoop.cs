// Part of the Unity engine stand-in: the player loop the host drives, and the life cycle of objects.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// The host calls RunFrame once a frame. Order in a frame: async operations made in an earlier frame complete, Start (for behaviours not started yet),
    /// FixedUpdate steps (each followed by trigger events and WaitForFixedUpdate coroutines), Update, coroutines (yield null,
    /// WaitForSeconds, isDone objects), Invoke timers, legacy animations, LateUpdate, WaitForEndOfFrame coroutines, pending Destroy calls.
    /// Awake and OnEnable are sent at AddComponent / Instantiate / activation time, not by the loop.
    /// </summary>
    public static class PlayerLoop
    {
        struct PendingDestroy
        {
            public Object Target;
            public float Time;
            public bool Delayed;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
        static bool s_InFrame;
        static bool s_Dirty;
        static readonly Stopwatch s_FrameClock = Stopwatch.StartNew();
        static double s_LastFrameStart = -1;

        /// <summary>Delta time RunFrame() uses; 0 (the default) measures the real time since the previous frame.</summary>
        public static float FrameDeltaTime { get; set; }

        /// <summary>Whether Debug.Log* also writes to the console (the log callback is called either way).</summary>
        public static bool LogToConsole { get; set; } = true;

        /// <summary>Set by Application.Quit(); the host decides when to stop (and calls SendApplicationQuit).</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Runs one frame with FrameDeltaTime, or, when FrameDeltaTime is 0, with the real time elapsed since the
        /// previous frame (0.02 s for the first), capped at Time.maximumDeltaTime.
        /// </summary>
        public static void RunFrame()
        {
            if (FrameDeltaTime > 0f) { RunFrameCore(FrameDeltaTime, false); return; }
            double now = s_FrameClock.Elapsed.TotalSeconds;
            RunFrameCore(s_LastFrameStart < 0 ? 0.02f : (float)(now - s_LastFrameStart), true);
        }

        /// <summary>Runs one frame whose unscaled delta time is exactly deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime) => RunFrameCore(deltaTime, false);

        static void RunFrameCore(float deltaTime, bool capAtMaximum)
        {
            if (s_InFrame) throw new InvalidOperationException("PlayerLoop.RunFrame called from inside a frame.");
            s_InFrame = true;
            Application.s_MainThreadId = Environment.CurrentManagedThreadId;
            s_LastFrameStart = s_FrameClock.Elapsed.TotalSeconds;
            try
            {
                Time.BeginFrame(deltaTime, capAtMaximum);
                AsyncOperation.CompleteDue();
                FlushStarts();
                RunFixedSteps();
                FlushStarts();
                CallAll(t => t.Update);
                Coroutines.RunPhase(Coroutines.Phase.Update);
                Invoker.Run();
                Animation.AdvanceAll(Time.deltaTime);
                CallAll(t => t.LateUpdate);
                Coroutines.RunPhase(Coroutines.Phase.EndOfFrame);
                ProcessDestroyQueue();
                Compact();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        /// <summary>Runs count frames with RunFrame().</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>
        /// Forgets every object and all engine state (for tests): scene objects become == null without messages;
        /// coroutines, Invoke timers, pending destroys, pending async operations, playing animations, loaded bundles, the
        /// Shader.Find registry, the loaded level, time, input, the log callback and the quit flag are cleared.
        /// Paths set on Application and the screen size are kept.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_DestroyQueue.Clear();
            Coroutines.Clear();
            Invoker.Clear();
            Animation.ClearAll();
            AsyncOperation.ClearAll();
            AssetBundle.ForgetAll();
            Shader.ForgetRegistry();
            LevelLoader.ResetState();
            RenderTexture.active = null;
            Time.ResetState();
            Application.ResetState();
            Input.s_MouseDownFrame = Input.s_EscapeUpFrame = -1;
            QuitRequested = false;
            FrameDeltaTime = 0f;
            s_LastFrameStart = -1;
            s_Dirty = false;
            s_InFrame = false;
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void SendApplicationQuit() => SendToAll(t => t.OnApplicationQuit, null);

        /// <summary>Sends OnApplicationFocus(focus) to every live behaviour.</summary>
        public static void SendApplicationFocus(bool focus) => SendToAll(t => t.OnApplicationFocus, focus);

        /// <summary>A finger goes down: Input.GetMouseButtonDown(0) in the next frame.</summary>
        public static void SendMouseButtonDown() => Input.s_MouseDownFrame = Time.frameCount + 1;

        /// <summary>The back key is pressed in the next frame and released in the one after: Input.GetKeyUp(KeyCode.Escape) then.</summary>
        public static void SendBackKey() => Input.s_EscapeUpFrame = Time.frameCount + 2;

        static void SendToAll(Func<MessageTable, System.Reflection.MethodInfo> pick, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Awoken) continue;
                System.Reflection.MethodInfo m = pick(mb.m_Messages);
                if (m == null) continue;
                Messages.Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }

        // ---- frame phases ----

        static void RunFixedSteps()
        {
            float step = Time.fixedDeltaTime;
            if (step <= 0f) return;
            int maxSteps = (int)Math.Ceiling(Math.Max(Time.s_DeltaTime, Time.maximumDeltaTime) / step) + 1;
            int steps = 0;
            while (Time.s_FixedTime + step <= Time.s_Time + 1E-5f)
            {
                if (steps++ >= maxSteps) { Time.s_FixedTime = Time.s_Time; break; }
                Time.s_FixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    FlushStarts();
                    CallAll(t => t.FixedUpdate);
                    Physics.SimulateTriggers();
                    Coroutines.RunPhase(Coroutines.Phase.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
        }

        static void CallAll(Func<MessageTable, System.Reflection.MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                System.Reflection.MethodInfo m = pick(mb.m_Messages);
                if (m == null || mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled) continue;
                GameObject go = mb.m_GameObject;
                if (go == null || go.m_Destroyed || !go.activeInHierarchy) continue;
                Messages.Call(mb, m);
            }
        }

        static void FlushStarts()
        {
            for (int pass = 0; pass < 100 && s_StartQueue.Count > 0; pass++)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    // Disabled or inactive again: queued anew when enabled.
                    if (!mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    Messages.Call(mb, mb.m_Messages.Start);
                }
            }
        }

        static void Compact()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // ---- scene bookkeeping ----

        internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);

        /// <summary>The live scene GameObjects in creation order.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject go = s_GameObjects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            GameObject go = mb.m_GameObject;
            if (go == null || go.m_IsAsset || mb.m_Registered) return;
            mb.m_Registered = true;
            mb.m_Messages = MessageTable.Get(mb.GetType());
            s_Behaviours.Add(mb);
            if (!go.activeInHierarchy) return;
            Awaken(mb);
            if (!mb.m_Destroyed && mb.m_Enabled && go.activeInHierarchy) EnableBehaviour(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            Messages.Call(mb, mb.m_Messages.Awake);
        }

        static void EnableBehaviour(MonoBehaviour mb)
        {
            Messages.Call(mb, mb.m_Messages.OnEnable);
            if (!mb.m_Started && !mb.m_StartQueued && !mb.m_Destroyed)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
        }

        static void DisableBehaviour(MonoBehaviour mb) => Messages.Call(mb, mb.m_Messages.OnDisable);

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Registered || mb.m_Destroyed || !mb.m_Awoken) return;
            GameObject go = mb.m_GameObject;
            if (go == null || go.m_Destroying || !go.activeInHierarchy) return;
            if (mb.m_Enabled) EnableBehaviour(mb);
            else DisableBehaviour(mb);
        }

        /// <summary>go's activeInHierarchy changed (SetActive or a new parent): Awake/OnEnable or OnDisable down the tree.</summary>
        internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_IsAsset || go.m_Destroyed || go.m_Destroying) return;
            if (nowActive) ActivateTree(go);
            else DeactivateTree(go, true);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !mb.m_Registered) continue;
                if (!go.activeInHierarchy) return;
                if (!mb.m_Awoken) Awaken(mb);
                if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy) EnableBehaviour(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) ActivateTree(child.m_GameObject);
        }

        static void DeactivateTree(GameObject go, bool isRoot)
        {
            if ((!isRoot && !go.m_ActiveSelf) || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !mb.m_Awoken) continue;
                if (mb.m_Enabled) DisableBehaviour(mb);
                Coroutines.Stop(mb, null);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DeactivateTree(child.m_GameObject, false);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_DestroyQueue.Add(new PendingDestroy { Target = obj, Time = Time.time + Math.Max(0f, t), Delayed = t > 0f });
        }

        static void ProcessDestroyQueue()
        {
            // OnDestroy may destroy more: those go in the same frame.
            for (int pass = 0; pass < 16 && s_DestroyQueue.Count > 0; pass++)
            {
                float now = Time.time;
                var due = new List<Object>();
                s_DestroyQueue.RemoveAll(p =>
                {
                    if (p.Delayed && now < p.Time) return false;
                    due.Add(p.Target);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    obj.OnInternalDestroy();
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            if (!go.m_IsAsset && go.activeInHierarchy) DeactivateTree(go, true);
            DestroyTree(go);
            Transform t = go.m_Transform;
            t.m_Parent?.m_Children.Remove(t);
            t.m_Parent = null;
            s_Dirty = true;
        }

        static void DestroyTree(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, mb.m_Messages.OnDestroy);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroying) DestroyTree(child.m_GameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.Stop(mb, null);
                    Invoker.Cancel(mb, null);
                }
                c.m_Destroyed = true;
                c.OnInternalDestroy();
            }
            go.m_Destroyed = true;
            go.OnInternalDestroy();
        }

        static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken && mb.m_Enabled && go != null && !go.m_Destroying && go.activeInHierarchy) DisableBehaviour(mb);
                Coroutines.Stop(mb, null);
                Invoker.Cancel(mb, null);
                if (mb.m_Awoken) Messages.Call(mb, mb.m_Messages.OnDestroy);
                s_Dirty = true;
            }
            c.m_Destroyed = true;
            go?.m_Components.Remove(c);
            c.OnInternalDestroy();
        }
    }
}
