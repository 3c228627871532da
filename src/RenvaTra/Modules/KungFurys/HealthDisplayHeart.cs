/*
 * Shows one heart of a health display as full or empty by switching an animator state machine
 * between two named states, skipping the switch when that state is already set.
 */
using System;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys
{
	public class HealthDisplayHeart : PVMonoBehaviour
	{

		#region --- CONSTS ---

		private const string STATE_FULL = "#on";
		private const string STATE_EMPTY = "#off";

		#endregion

		#region --- INSPECTOR REFS ---

		private AnimatorStateMachine animatorStateMachine;

		#endregion


		#region --- PRIVATE VARS ---

		/// <summary>
		/// Starts false, so a first call with false does nothing and leaves the animator in its
		/// starting state.
		/// </summary>
		private bool isOn;

		#endregion

		#region --- VALIDATION ---

		protected override void OnValidation(OperationResultHandler pResultHandler)
		{
			// --> The only thing validation helps us do is acquire these inspector elements
			animatorStateMachine = GetElement<AnimatorStateMachine>();
		}

		#endregion

		#region --- PUBLIC API ---

		/// <summary>
		/// onComplete goes to ChangeState only when the state changes; on the early return it is
		/// never invoked.
		/// </summary>
		public void SetState(bool newState, Action onComplete = null)
		{
			// --> Don't happen if the state is the same
			if (isOn == newState) return;

			isOn = newState;

			animatorStateMachine.ChangeState(isOn ? STATE_FULL : STATE_EMPTY, onComplete);
		}

		#endregion
	}
}
