using UnityEngine;

/// <summary>
/// A state is an int id. SetState leaves the current state, sets the new one and enters it at once,
/// so a state that sets another from EnterState chains straight through to it.
/// </summary>
public abstract class BasicStateMachine : MonoBehaviour
{
	protected int m_State = -1;

	public void SetState(int new_state)
	{
		ExitState();
		m_State = new_state;
		EnterState();
	}

	public int GetState()
	{
		return m_State;
	}

	public virtual void Update()
	{
		UpdateStateMachine();
	}

	public virtual void LateUpdate()
	{
	}

	public abstract void InitStateMachine();
	public abstract void EnterState();
	public abstract void ExitState();
	public abstract void UpdateStateMachine();
}
