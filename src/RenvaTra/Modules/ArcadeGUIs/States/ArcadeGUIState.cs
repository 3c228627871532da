using System;

using UnityEngine;
using RenvaTra.InCommon.StateMachines;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	/// <summary>
	/// Base for menu screens. Begin animates to ScreenTag and runs OnTransitionIn only when that
	/// change completes, and only if the state has not ended by then.
	/// </summary>
	public abstract class ArcadeGUIState : IState {

		public Action<IState> ChangeState { get; set; }

		public ArcadeGUIRoot scene;
		bool ended;

		protected ArcadeGUIState() { }

		protected abstract string ScreenTag { get; }
		protected abstract void OnTransitionIn();

		public virtual void Begin() {
			Debug.Log(string.Format("ArcadeGUIState({0}::Begin)", ScreenTag));
			scene.GotoScreen(ScreenTag, delegate() { if (!ended) OnTransitionIn(); });
		}

		public virtual void Update() { }
		public virtual void FixedUpdate() { }
		public virtual void End() { ended = true; }
		public virtual void OnApplicationPaused(bool pPaused) { }

	}
}
