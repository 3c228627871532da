using System;

namespace RenvaTra.InCommon.StateMachines
{
	/// <summary>
	/// Runs one IState at a time. A state changes to the next through the ChangeState it is given,
	/// even from its own Begin: the latest state stays current.
	/// </summary>
	public class StateMachine
	{
		public Func<IState, IState> OnVerify;
		public IState currentState;

		public void ChangeState(IState pState)
		{
			if (currentState != null)
				currentState.End();
			if (OnVerify != null)
				pState = OnVerify(pState);
			pState.ChangeState = ChangeState;
			currentState = pState;
			pState.Begin();
		}

		public void Update()
		{
			if (currentState != null)
				currentState.Update();
		}

		public void FixedUpdate()
		{
			if (currentState != null)
				currentState.FixedUpdate();
		}
	}
}
