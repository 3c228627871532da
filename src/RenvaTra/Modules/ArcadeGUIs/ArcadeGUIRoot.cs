/*
 * Root of the arcade menu: a ViewManager that shows one screen at a time by running ArcadeGUIState
 * objects through a StateMachine. Boot builds the machine and enters StateHome, and the button
 * handlers then swap states. Each state calls GotoScreen with its tag, which passes that tag to
 * the AnimatorStateMachine found during validation. Update and FixedUpdate are forwarded to the
 * machine only after Boot. Two helpers walk the child behaviours to preload or refresh them.
 */
using System;
using System.Collections;
using UnityEngine;

using RenvaTra.InCommon;
using RenvaTra.Modules.ViewCollections;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.Modules.ArcadeGUIs.States;

namespace RenvaTra.Modules.ArcadeGUIs {

	public class ArcadeGUIRoot : ViewManager {
		/// <summary>
		/// Screen tags returned by each state's ScreenTag and handed to the animator state machine.
		/// </summary>
		public const string ENERGY = "#energy";
		public const string GET_GOLD = "#getGold";
		public const string HELPERS = "#helpers";
		public const string HIGHSCORE = "#highscore";
		public const string HOME = "#home";
		public const string UPGRADE_INCOME = "#upgradeIncome";
		public const string WEAPONS = "#weapons";

		private StateMachine stateMachine;
		AnimatorStateMachine animatorStateMachine;

		protected override void OnValidateSceneRoot(OperationResultHandler resultHandler) {
			base.OnValidateSceneRoot(resultHandler);
			// Cached here, so GotoScreen works only after scene-root validation has run.
			animatorStateMachine = GetElement<AnimatorStateMachine>();
		}

		/// <summary>
		/// Nothing is preloaded until the caller enumerates the result; the true argument includes
		/// inactive children, and the root itself is skipped.
		/// </summary>
		public IEnumerable PreloadAllChildren(ArcadeGUI arcadeGUI) {
			foreach (MonoBehaviour monobehaviour in GetComponentsInChildren<MonoBehaviour>(true)) {
				if (monobehaviour == this) continue;

				IPreloadable<ILanguagePod> preloadable = monobehaviour as IPreloadable<ILanguagePod>;
				if (preloadable != null) {
					yield return preloadable.Preload(arcadeGUI);
				}
			}
		}

		public void UpdateAllChildren(ArcadeGUI arcadeGUI) {
			foreach (MonoBehaviour monobehaviour in GetComponentsInChildren<MonoBehaviour>(true)) {
				if (monobehaviour == this) continue;

				IUpdatable<ILanguagePod> updateable = monobehaviour as IUpdatable<ILanguagePod>;
				if (updateable != null) {
					updateable.UpdateWith(arcadeGUI);
				}
			}
		}

		void Update() {
			if (stateMachine == null) return;
			stateMachine.Update();
		}

		void FixedUpdate() {
			if (stateMachine == null) return;
			stateMachine.FixedUpdate();
		}

		// Public Methods
		public void Boot() {
			// The machine and its hook are built once, so a second Boot just returns to StateHome.
			if (stateMachine == null) {
				stateMachine = new StateMachine();
				// Setting scene here gives each state the root it needs for GotoScreen in Begin.
				stateMachine.OnVerify = State => {
					ArcadeGUIState state = State as ArcadeGUIState;
					state.scene = this;
					return state;
				};
			}

			stateMachine.ChangeState(new StateHome());
		}

		public void GotoScreen(string tag, Action onComplete = null) {
			animatorStateMachine.ChangeState(tag, onComplete);
		}

		protected override void OnDisposeSceneRoot() { }

		#region Components Events
		/// <summary>
		/// Handlers use stateMachine directly, so Boot must run before any button is pressed.
		/// </summary>
		public void OnButtonEnergy() {
			Debug.Log("OnButtonEnergy");
			stateMachine.ChangeState(new StateEnergy());
		}

		public void OnButtonGetGold() {
			Debug.Log("OnButtonGetGold");
			stateMachine.ChangeState(new StateGetGold());
		}

		public void OnButtonHelpers() {
			Debug.Log("OnButtonHelpers");
			stateMachine.ChangeState(new StateHelpers());
		}

		public void OnButtonHome() {
			Debug.Log("OnButtonHome");
			stateMachine.ChangeState(new StateHome());
		}

		public void OnButtonHighscore() {
			Debug.Log("OnButtonHighscore");
			stateMachine.ChangeState(new StateHighscore());
		}

		public void OnButtonUpgradeIncome() {
			Debug.Log("OnButtonUpgradeIncome");
			stateMachine.ChangeState(new StateUpgradeIncome());
		}

		public void OnButtonWeapons() {
			Debug.Log("OnButtonWeapons");
			stateMachine.ChangeState(new StateWeapons());
		}
		#endregion
	}
}
