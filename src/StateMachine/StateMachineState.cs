/*
 * Holds one state's name, its sink's name, its listener and its re-entry flag; the two names are
 * fixed at construction.
 */
using System;

namespace StateMachine
{
    /// <summary>
    /// One state of a GameStateMachine sink; its events go to a C# listener.
    /// </summary>
    public class StateMachineState
    {
        public string StateName { get; private set; }
        public string SinkName { get; private set; }
        public GameStatePredependency.IGameStateListner Listener { get; private set; }
        /// <summary>
        /// False by default, so ChangeStateForce to the running state does nothing until
        /// SetStateCanReEnter(true).
        /// </summary>
        public bool CanReEnter { get; private set; }

        public StateMachineState(string state, string sink)
        {
            StateName = state;
            SinkName = sink;
        }

        public void SetCallbackAsCListner(GameStatePredependency.IGameStateListner listener)
        {
            Listener = listener;
        }

        public void SetStateCanReEnter(bool can)
        {
            CanReEnter = can;
        }
    }
}
