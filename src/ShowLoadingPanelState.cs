/*
 * A state-machine state that logs when it is entered and quit, clears the loading panel's
 * process-end flag on entry, and on each update polls the panel until it reports that showing is
 * complete.
 */
using StateMachine;
using static StateMachine.GameStatePredependency;
using UnityEngine;

public class ShowLoadingPanelState : IGameStateListner
{
	public override void OnStateQuit(StateMachineState pCurState)
	{
		QLog.Log("Quit State: {0}", new object[]{this.StateName});
	}

	public override void OnStateUpdate(StateMachineState pCurState, float elapseTime)
	{
		if (UILoadPanel.Instance.IsShowComplete)
		{
			// Runs on every update for which the panel reports showing complete, and hands control
			// to the update controller's first-time-game step.
			Singleton<UpdateControllerEx>.Instance.ToFirstTimeGame();
		}
	}

	public override void OnStateEnter(StateMachineState pCurState)
	{
		QLog.Log("Enter State: {0}", new object[]{this.StateName});
		UILoadPanel.Instance.IsProcessEnd = false;
	}

	public override void Free()
	{
	}

	public string StateName
	{
		get
		{
			return "ShowLoadingPanel";
		}
	}
}
