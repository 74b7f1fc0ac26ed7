// Part of the Unity engine stand-in: yield instructions, Coroutine, and the coroutine and Invoke schedulers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        internal bool m_Stepping;
        internal Coroutines.Wait m_Wait;
        internal int m_YieldFrame;
        internal float m_ResumeTime;
        internal object m_WaitObject;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Add(routine);
        }
    }

    /// <summary>
    /// Runs coroutines: yield null waits a frame; WaitForSeconds waits on Time.time; a yielded IEnumerator runs
    /// nested; a yielded Coroutine waits for it to end; any other object with a bool isDone (property or field,
    /// e.g. WWW, AsyncOperation) is polled once a frame until it is true.
    /// </summary>
    internal static class Coroutines
    {
        internal enum Wait { Running, NextFrame, Seconds, FixedUpdate, EndOfFrame, Coroutine, IsDone }
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static readonly ConcurrentDictionary<Type, Func<object, bool>> s_IsDone = new ConcurrentDictionary<Type, Func<object, bool>>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            s_All.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done || co.m_Stepping) return;
            co.m_Stepping = true;
            co.m_Wait = Wait.Running;
            co.m_WaitObject = null;
            try
            {
                while (true)
                {
                    if (co.m_Done) return;
                    if (Object.IsNull(co.m_Owner)) { Finish(co, false); return; }
                    IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.m_Owner);
                        Finish(co, true);
                        return;
                    }
                    if (co.m_Done) return;
                    if (!moved)
                    {
                        co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                        if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                        continue;
                    }
                    object current = top.Current;
                    co.m_YieldFrame = Time.frameCount;
                    switch (current)
                    {
                        case null:
                            co.m_Wait = Wait.NextFrame;
                            return;
                        case WaitForSeconds w:
                            co.m_Wait = Wait.Seconds;
                            co.m_ResumeTime = Time.time + w.m_Seconds;
                            return;
                        case WaitForFixedUpdate _:
                            co.m_Wait = Wait.FixedUpdate;
                            return;
                        case WaitForEndOfFrame _:
                            co.m_Wait = Wait.EndOfFrame;
                            return;
                        case Coroutine other:
                            if (other.m_Done) continue;
                            co.m_Wait = Wait.Coroutine;
                            co.m_WaitObject = other;
                            (other.m_Waiters ?? (other.m_Waiters = new List<Coroutine>())).Add(co);
                            return;
                        case IEnumerator nested:
                            co.m_Stack.Add(nested);
                            continue;
                        default:
                            // Here any other yielded object with a readable bool isDone, as a
                            // property or field of any access level, is polled once a frame until
                            // it is true. Unity gives this treatment only to types it knows and
                            // treats other objects as a one-frame wait.
                            co.m_Wait = IsDoneGetter(current.GetType()) != null ? Wait.IsDone : Wait.NextFrame;
                            co.m_WaitObject = current;
                            return;
                    }
                }
            }
            finally
            {
                co.m_Stepping = false;
            }
        }

        static void Finish(Coroutine co, bool resumeWaiters)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_WaitObject = null;
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            if (!resumeWaiters || waiters == null) return;
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == Wait.Coroutine) Step(w);
        }

        static Func<object, bool> IsDoneGetter(Type type) => s_IsDone.GetOrAdd(type, t =>
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = t.GetProperty("isDone", flags);
            if (p != null && p.PropertyType == typeof(bool) && p.GetIndexParameters().Length == 0 && p.CanRead)
                return o => (bool)p.GetValue(o);
            FieldInfo f = t.GetField("isDone", flags);
            if (f != null && f.FieldType == typeof(bool))
                return o => (bool)f.GetValue(o);
            return null;
        });

        /// <summary>Resumes the coroutines whose wait ends in this phase of the frame.</summary>
        internal static void RunPhase(Phase phase)
        {
            if (s_All.Count == 0) return;
            Coroutine[] snapshot = s_All.ToArray();
            int frame = Time.frameCount;
            foreach (Coroutine co in snapshot)
            {
                if (co.m_Done || co.m_Stepping) continue;
                if (Object.IsNull(co.m_Owner)) { Finish(co, false); continue; }
                bool ready = false;
                switch (co.m_Wait)
                {
                    case Wait.NextFrame:
                        ready = phase == Phase.Update && frame > co.m_YieldFrame;
                        break;
                    case Wait.Seconds:
                        ready = phase == Phase.Update && frame > co.m_YieldFrame && Time.time >= co.m_ResumeTime;
                        break;
                    case Wait.FixedUpdate:
                        ready = phase == Phase.FixedUpdate;
                        break;
                    case Wait.EndOfFrame:
                        ready = phase == Phase.EndOfFrame;
                        break;
                    case Wait.IsDone:
                        if (phase == Phase.Update && frame > co.m_YieldFrame)
                        {
                            try
                            {
                                ready = IsDoneGetter(co.m_WaitObject.GetType())(co.m_WaitObject);
                            }
                            catch (Exception e)
                            {
                                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, co.m_Owner);
                                Finish(co, true);
                            }
                        }
                        break;
                }
                if (ready && !co.m_Done) Step(co);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        /// <summary>Stops the owner's coroutines that match (all if match is null).</summary>
        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            var stopped = new List<Coroutine>();
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done || !ReferenceEquals(co.m_Owner, owner)) continue;
                if (match != null && !match(co)) continue;
                co.m_Done = true;
                stopped.Add(co);
            }
            // Coroutines of other behaviours waiting on a stopped one go on.
            foreach (Coroutine co in stopped)
            {
                co.m_Done = false;
                Finish(co, true);
            }
        }

        internal static void Clear() => s_All.Clear();
    }

    /// <summary>Invoke / InvokeRepeating timers, run once a frame after the coroutines.</summary>
    internal static class Invoker
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
            public bool Repeating;
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate, bool repeating)
        {
            if (Object.IsNull(owner) || string.IsNullOrEmpty(methodName)) return;
            s_Entries.Add(new Entry { Owner = owner, Method = methodName, Due = Time.time + Math.Max(0f, delay), Repeat = repeatRate, Repeating = repeating });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) return true;
            return false;
        }

        internal static void Run()
        {
            if (s_Entries.Count == 0) return;
            float now = Time.time;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Cancelled) continue;
                if (Object.IsNull(e.Owner)) { e.Cancelled = true; continue; }
                if (now < e.Due) continue;
                if (e.Repeating) e.Due += Math.Max(e.Repeat, 0.0001f);
                else e.Cancelled = true;
                if (!Messages.CallByName(e.Owner, e.Method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                }
            }
            s_Entries.RemoveAll(x => x.Cancelled);
        }

        internal static void Clear() => s_Entries.Clear();
    }
}
