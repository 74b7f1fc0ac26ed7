// Part of the Unity engine stand-in: legacy Animation (one state per clip, time advanced by the player loop, events sent with SendMessage), AnimationClip, AnimationState, AnimationEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
        BasedOnClipBounds = 2,
        BasedOnUserBounds = 3,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1,
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;
        public AnimationState animationState { get; internal set; }

        internal AnimationEvent Copy() => (AnimationEvent)MemberwiseClone();
    }

    /// <summary>A clip: a length in seconds and its events (no curves are kept; nothing is posed).</summary>
    public sealed class AnimationClip : Object
    {
        internal float m_Length;
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        /// <summary>For the asset loaders of the stand-in.</summary>
        internal AnimationClip(string name, float length)
        {
            this.name = name;
            m_Length = Math.Max(0f, length);
        }

        public float length => m_Length;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }

        /// <summary>The clip's events sorted by time (a copy, as in Unity).</summary>
        public AnimationEvent[] events
        {
            get => m_Events.ToArray();
            set
            {
                m_Events = new List<AnimationEvent>();
                if (value != null) foreach (AnimationEvent e in value) if (e != null) AddEvent(e);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException(nameof(evt));
            int i = m_Events.Count;
            while (i > 0 && m_Events[i - 1].time > evt.time) i--;
            m_Events.Insert(i, evt);
        }

        internal override Object InternalClone()
        {
            var copy = (AnimationClip)base.InternalClone();
            copy.m_Events = new List<AnimationEvent>();
            foreach (AnimationEvent e in m_Events) copy.m_Events.Add(e.Copy());
            return copy;
        }
    }

    /// <summary>The playing state of one clip in an Animation.</summary>
    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal AnimationClip m_Clip;
        internal string m_Name;
        internal float m_Time;
        internal bool m_Enabled;
        internal bool m_JustStarted;
        internal WrapMode m_WrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public float weight { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public AnimationClip clip => m_Clip;
        public string name { get => m_Name; set => m_Name = value; }
        public float length => Object.IsNull(m_Clip) ? 0f : m_Clip.length;

        /// <summary>Default takes the Animation's wrap mode.</summary>
        public WrapMode wrapMode { get => m_WrapMode; set => m_WrapMode = value; }

        public float time
        {
            get => m_Time;
            set { m_Time = value; m_JustStarted = true; }
        }

        public float normalizedTime
        {
            get => length > 0f ? m_Time / length : 0f;
            set => time = value * length;
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                WrapMode w = m_WrapMode;
                if (w == WrapMode.Default && m_Owner != null) w = m_Owner.wrapMode;
                if (w == WrapMode.Default && !Object.IsNull(m_Clip)) w = m_Clip.wrapMode;
                return w == WrapMode.Default ? WrapMode.Once : w;
            }
        }
    }

    /// <summary>
    /// Legacy animation: one AnimationState per added clip. Play/CrossFade/Blend enable states, the player loop
    /// advances their time after Update, sends the events of playing clips whose time has passed (SendMessage to
    /// this GameObject) and stops Once/Clamp states at their end. Nothing is posed.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> s_Live = new List<Animation>();

        internal List<AnimationState> m_States = new List<AnimationState>();
        internal AnimationClip m_Clip;
        internal bool m_AutoPlayed;

        public Animation()
        {
            lock (s_Live) s_Live.Add(this);
        }

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States) if (s.m_Enabled) return true;
                return false;
            }
        }

        public AnimationState this[string name] => Find(name);

        AnimationState Find(string name)
        {
            if (name == null) return null;
            foreach (AnimationState s in m_States) if (s.m_Name == name) return s;
            return null;
        }

        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();

        // ---- clips ----

        public void AddClip(AnimationClip clip, string newName)
        {
            if (Object.IsNull(clip)) { Debug.LogError("Animation.AddClip: the clip is null."); return; }
            if (newName == null) newName = clip.name;
            AnimationState old = Find(newName);
            if (old != null) m_States.Remove(old);
            m_States.Add(new AnimationState(this, clip, newName));
        }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName, firstFrame, lastFrame, false);

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
        {
            if (Object.IsNull(clip)) { AddClip(clip, newName); return; }
            float rate = clip.frameRate > 0f ? clip.frameRate : 30f;
            // The part clip gets only a length of (lastFrame - firstFrame) / rate, so frames 10 to
            // 40 at 30 fps give 1 second. addLoopFrame is ignored, where Unity copies that frame
            // range of the source clip and adds a loop frame when asked.
            var part = new AnimationClip(newName, Math.Max(0, lastFrame - firstFrame) / rate) { frameRate = rate, wrapMode = clip.wrapMode };
            AddClip(part, newName);
        }

        public AnimationClip GetClip(string name) => Find(name)?.m_Clip;

        public int GetClipCount() => m_States.Count;

        // ---- playing ----

        public bool Play() => Play(PlayMode.StopSameLayer);

        public bool Play(PlayMode mode)
        {
            if (Object.IsNull(m_Clip)) return false;
            if (Find(m_Clip.name) == null) AddClip(m_Clip, m_Clip.name);
            return Play(m_Clip.name, mode);
        }

        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in m_States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) Halt(o);
            if (!s.m_Enabled) { s.m_Time = 0f; s.m_Enabled = true; s.m_JustStarted = true; }
            s.weight = 1f;
            return true;
        }

        public void CrossFade(string animation) => CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
        public void CrossFade(string animation, float fadeLength) => CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        /// <summary>
        /// fadeLength is ignored and no weights are blended: the state starts at once, as Play
        /// would. Unity fades the other states out over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);

        public void Stop()
        {
            foreach (AnimationState s in m_States) Halt(s);
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null) Halt(s);
        }

        static void Halt(AnimationState s)
        {
            s.m_Enabled = false;
            s.m_Time = 0f;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.m_Enabled;
        }

        // ---- the player loop's part ----

        internal override void OnInstantiated(Component original)
        {
            var src = (Animation)original;
            m_States = new List<AnimationState>();
            foreach (AnimationState s in src.m_States)
            {
                var copy = new AnimationState(this, s.m_Clip, s.m_Name)
                {
                    m_Time = s.m_Time, m_Enabled = s.m_Enabled, m_WrapMode = s.m_WrapMode, m_JustStarted = s.m_JustStarted,
                    speed = s.speed, weight = s.weight, layer = s.layer, blendMode = s.blendMode,
                };
                m_States.Add(copy);
            }
            m_AutoPlayed = false;
        }

        /// <summary>Advances every live Animation by deltaTime (called by the player loop after Update).</summary>
        internal static void AdvanceAll(float deltaTime)
        {
            Animation[] all;
            lock (s_Live)
            {
                s_Live.RemoveAll(a => a.m_Destroyed);
                all = s_Live.ToArray();
            }
            foreach (Animation a in all)
            {
                if (a.m_Destroyed || !a.m_Enabled) continue;
                GameObject go = a.m_GameObject;
                if (go == null || go.m_Destroyed || go.m_IsAsset || !go.activeInHierarchy) continue;
                try { a.Advance(deltaTime); }
                catch (Exception e) { Debug.LogException(e, a); }
            }
        }

        internal static void ClearAll()
        {
            lock (s_Live) s_Live.Clear();
        }

        void Advance(float deltaTime)
        {
            if (!m_AutoPlayed)
            {
                m_AutoPlayed = true;
                if (playAutomatically && !Object.IsNull(m_Clip) && !isPlaying) Play();
            }
            foreach (AnimationState s in m_States.ToArray())
            {
                if (!s.m_Enabled || m_Destroyed) continue;
                float from = s.m_Time;
                bool inclusive = s.m_JustStarted;
                s.m_JustStarted = false;
                float to = from + deltaTime * s.speed;
                float len = s.length;
                WrapMode wrap = s.EffectiveWrap;
                if (len <= 0f)
                {
                    FireEvents(s, from, to, inclusive);
                    s.m_Time = to;
                    if (wrap == WrapMode.Once) Halt(s);
                    continue;
                }
                // PingPong wraps back to the start like Loop, so time never runs backwards here;
                // in Unity a PingPong state plays forward and then back in turn.
                if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)
                {
                    // Events up to the end, then each wrap from the start.
                    int guard = 0;
                    while (to >= len && guard++ < 16)
                    {
                        FireEvents(s, from, len, inclusive);
                        if (!s.m_Enabled) break;
                        from = 0f;
                        inclusive = true;
                        to -= len;
                    }
                    if (!s.m_Enabled) continue;
                    if (to >= len) to %= len;
                    FireEvents(s, from, to, inclusive);
                    if (s.m_Enabled) s.m_Time = to;
                }
                else if (wrap == WrapMode.ClampForever)
                {
                    FireEvents(s, from, Math.Min(to, len), inclusive);
                    if (s.m_Enabled) s.m_Time = Math.Min(to, len);
                }
                else
                {
                    FireEvents(s, from, Math.Min(to, len), inclusive);
                    if (!s.m_Enabled) continue;
                    if (to >= len) Halt(s);
                    else s.m_Time = to;
                }
            }
        }

        /// <summary>Sends the events of s's clip with from &lt; time &lt;= to (from &lt;= time when the state just started).</summary>
        void FireEvents(AnimationState s, float from, float to, bool inclusive)
        {
            if (Object.IsNull(s.m_Clip) || s.m_Clip.m_Events.Count == 0) return;
            bool backwards = to < from;
            float lo = backwards ? to : from, hi = backwards ? from : to;
            foreach (AnimationEvent e in s.m_Clip.m_Events.ToArray())
            {
                bool due = backwards ? (e.time >= lo && e.time < hi) : ((inclusive ? e.time >= lo : e.time > lo) && e.time <= hi);
                if (!due) continue;
                e.animationState = s;
                SendEvent(e);
                if (m_Destroyed || m_GameObject == null || m_GameObject.m_Destroyed) return;
            }
        }

        void SendEvent(AnimationEvent e)
        {
            GameObject go = m_GameObject;
            if (string.IsNullOrEmpty(e.functionName) || go == null) return;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo chosen = null;
                object[] args = null;
                foreach (MethodInfo m in MessageTable.Get(mb.GetType()).Methods(e.functionName))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { if (chosen == null) { chosen = m; args = null; } continue; }
                    if (ps.Length != 1) continue;
                    Type pt = ps[0].ParameterType;
                    object arg;
                    if (pt == typeof(AnimationEvent)) arg = e;
                    else if (pt == typeof(string)) arg = e.stringParameter;
                    else if (pt == typeof(float)) arg = e.floatParameter;
                    else if (pt == typeof(int)) arg = e.intParameter;
                    else if (pt.IsEnum) arg = Enum.ToObject(pt, e.intParameter);
                    else if (typeof(Object).IsAssignableFrom(pt) && (e.objectReferenceParameter == null || pt.IsInstanceOfType(e.objectReferenceParameter))) arg = e.objectReferenceParameter;
                    else continue;
                    chosen = m;
                    args = new[] { arg };
                    break;
                }
                if (chosen == null) continue;
                received = true;
                Messages.Call(mb, chosen, args);
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }
    }
}
