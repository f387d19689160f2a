/*
 * Holds one current actor state, forwarding per-frame calls to it and running OnExit then OnEnter
 * on each real switch.
 */
using UnityEngine;

public class CSFSM {

	public CSActor_State currentState {get; private set;}
	

	public void Do()
	{
		if (currentState != null)
			currentState.OnStay();
	}

	public void ChangeState(CSActor_State state)
	{
		if (state == null)
			return;
		if (state == currentState)
			return;
		if (currentState != null)
			currentState.OnExit();
		state.OnEnter();
		currentState = state;
	}
}
