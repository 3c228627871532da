using System;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.ViewCollections
{
	/// <summary>
	/// A screen that shows and hides through the "#show"/"#hide" states of its AnimatorStateMachine.
	/// </summary>
	public class View : PVMonoBehaviour
	{
		AnimatorStateMachine animatorStateMachine;

		protected override void OnValidation(OperationResultHandler pHandler)
		{
			animatorStateMachine = GetElement<AnimatorStateMachine>();
		}

		public void TransitionToShow(Action onComplete)
		{
			animatorStateMachine.ChangeState("#show", onComplete);
		}

		public void TransitionToHide(Action onComplete)
		{
			animatorStateMachine.ChangeState("#hide", onComplete);
		}
	}
}
