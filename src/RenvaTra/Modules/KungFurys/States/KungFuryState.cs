using System;
using RenvaTra.InCommon.StateMachines;

namespace RenvaTra.Modules.KungFurys.States
{
	/// <summary>
	/// Base of the game's states; KungFuryRoot sets scene before Begin.
	/// </summary>
	public abstract class KungFuryState : IState
	{
		public Action<IState> ChangeState { get; set; }

		public KungFuryRoot scene;

		protected UserData userData { get { return scene.userData; } }

		public virtual void Begin () {}
		public virtual void Update () {}
		public virtual void FixedUpdate () {}
		public virtual void End () {}
		public virtual void OnApplicationPaused (bool pPaused) {}
	}
}
