// Part of the Unity engine stand-in: MonoBehaviour (coroutines, Invoke; messages are sent by PlayerLoop).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state kept by PlayerLoop.
        internal MessageTable m_Messages;
        internal bool m_Registered;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_StartQueued;

        public MonoBehaviour() { }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutineInternal(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!CanStartCoroutine()) return null;
            IEnumerator routine;
            try
            {
                routine = Messages.GetRoutine(this, methodName, value);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e, this);
                return null;
            }
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (!CanStartCoroutine()) return null;
            return Coroutines.Start(this, routine, methodName);
        }

        bool CanStartCoroutine()
        {
            if (IsNull(this)) return false;
            GameObject go = m_GameObject;
            if (IsNull(go) || go.m_IsAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go != null ? go.name : "") + "' is inactive!");
                return false;
            }
            return true;
        }

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.m_MethodName == methodName);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => ReferenceEquals(c.m_Routine, routine));

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => ReferenceEquals(c, routine));


        // ---- Invoke ----

        public void Invoke(string methodName, float time) => Invoker.Add(this, methodName, time, 0f, false);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoker.Add(this, methodName, time, repeatRate, true);

        public void CancelInvoke() => Invoker.Cancel(this, null);

        public void CancelInvoke(string methodName) => Invoker.Cancel(this, methodName);

        public bool IsInvoking() => Invoker.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Invoker.IsInvoking(this, methodName);
    }
}
