/*
 * Keeps named states in named sinks and passes enter, quit and per-frame update events to each
 * state's listener. CreateSink must run before CreateNormalState names that sink, and a state must
 * be created before ChangeStateForce can switch to it. Update visits the sinks in the order they
 * were created.
 */
using System;
using System.Collections.Generic;

namespace StateMachine
{
    /// <summary>
    /// States grouped in sinks: each sink runs at most one state. A forced change quits the running
    /// state of the target's sink, then enters the target. A callback may change state again
    /// (nested); the outer change then leaves the newer state running.
    /// </summary>
    public class GameStateMachine
    {
        private class StateSink
        {
            public StateMachineState running;
        }

        private Dictionary<string, StateSink> m_sinks = new Dictionary<string, StateSink>();
        private Dictionary<string, StateMachineState> m_states = new Dictionary<string, StateMachineState>();
        /// <summary>
        /// This list keeps sinks in creation order so Update can index through them, while m_sinks
        /// gives lookup by name; CreateSink adds to both.
        /// </summary>
        private List<StateSink> m_sink_list = new List<StateSink>();

        public void CreateSink(string sink)
        {
            if (m_sinks.ContainsKey(sink))
                return;
            var s = new StateSink();
            m_sinks.Add(sink, s);
            m_sink_list.Add(s);
        }

        public StateMachineState CreateNormalState(string state, string sink)
        {
            if (!m_sinks.ContainsKey(sink))
            {
                QLog.LogError("CreateNormalState: no sink {0}", sink);
                return null;
            }
            var s = new StateMachineState(state, sink);
            // A state name already in use is overwritten, even if it belongs to another sink; a
            // sink already running the old object keeps running it.
            m_states[state] = s;
            return s;
        }

        public void ChangeStateForce(string state)
        {
            StateMachineState next;
            if (!m_states.TryGetValue(state, out next))
            {
                QLog.LogError("ChangeStateForce: no state {0}", state);
                return;
            }
            StateSink sink = m_sinks[next.SinkName];
            StateMachineState old = sink.running;
            // With CanReEnter true, changing to the running state quits it and enters it again.
            if (old == next && !next.CanReEnter)
                return;
            if (old != null && old.Listener != null)
                old.Listener.OnStateQuit(old);
            // Running is set before OnStateEnter, so a change made inside the enter callback
            // leaves its own state in the sink.
            sink.running = next;
            if (next.Listener != null)
                next.Listener.OnStateEnter(next);
        }

        public string GetSinkRunState(string sink)
        {
            StateSink s;
            // Both an unknown sink and a sink running nothing give the empty string.
            if (!m_sinks.TryGetValue(sink, out s) || s.running == null)
                return "";
            return s.running.StateName;
        }

        public void Update(float dt)
        {
            for (int i = 0; i < m_sink_list.Count; i++)
            {
                StateMachineState running = m_sink_list[i].running;
                if (running != null && running.Listener != null)
                    running.Listener.OnStateUpdate(running, dt);
            }
        }
    }
}
