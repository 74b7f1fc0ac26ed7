/*
 * Declares state-machine constants, a callback-kind enum, a listener base class, a compose-kind
 * enum and lists of states, ids and names; holds data only, with no methods.
 */
using System;
using System.Collections.Generic;


namespace StateMachine
{
    public class GameStatePredependency
    {
        /// <summary>
        /// 0xFFFF is the largest UInt16 value, far above MAX_STATE_NUM and MAX_STATE_SINK_NUM.
        /// </summary>
        public const UInt16 NULL_STATE_ID = 0xFFFF;
        public const UInt16 NULL_STATE_SINK_ID = 0xFFFF;
        public const UInt32 MAX_STATE_SINK_NUM = 16;
        public const UInt32 MAX_STATE_NUM = 64;

        public enum StateCallbackType
        {
            CALLT_NONE	 	= 0,
            CALLT_MULIT_FUNC_OBJ = 1,
            CALLT_FUNC_IN_TABLE = 2,
            CALLT_C_LISTNER = 3,
        };

        public class IGameStateListner
        {
            /// <summary>
            /// Every hook has an empty body, so a subclass overrides only the ones it needs.
            /// </summary>
            public virtual void OnStateEnter(StateMachineState pCurState) { }
            public virtual void OnStateQuit(StateMachineState pCurState) { }
            public virtual void OnStateUpdate(StateMachineState pCurState, float elapseTime) { }
            public virtual void Free() { }
        };

        public enum StateComposeType
        {
            SCT_NORMAL = 0,
            SCT_SUB = 1,
            SCT_COMPOSE = 2,
        };

        public UInt16 StateId;
        public UInt16 SinkId;

        /// <summary>
        /// These four lists are independent, and nothing here keeps their lengths or orders in
        /// step.
        /// </summary>
        public List<StateMachineState> GameStateArray = new List<StateMachineState>();
        public List<UInt16> StateIdList = new List<UInt16>();
        public List<UInt16> SinkIdList = new List<UInt16>();
        public List<String> StateNameList = new List<String>();
    }
}
