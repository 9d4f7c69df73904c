using UnityEngine;

/// <summary>
/// The app's own states: entering APP_STATE_INIT starts the game's state machine.
/// </summary>
public class AppStateMachine : BasicStateMachine
{
	public override void InitStateMachine()
	{
		SetState(g_Constants.APP_STATE_INIT);
	}

	public override void EnterState()
	{
		switch (m_State)
		{
			case g_Constants.APP_STATE_INIT:
				g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.InitStateMachine();
				break;
		}
	}

	public override void ExitState()
	{
	}

	public override void UpdateStateMachine()
	{
	}
}
