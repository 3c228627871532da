/*
 * Validation wires the scene to its parts and links the player back to it. Start loads the saved
 * user data, asks the application root for the audio provider and starts the state machine at
 * StartState; after that, Update and FixedUpdate pass each frame on to it. The enemies list is the
 * one the player and GamePlayState read. SpawnEnemy adds to it, while DespawnEnemy and ResetAll
 * take from it, and ResetAll also runs when the scene root is disposed.
 */
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.Modules.KungFurys.States;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// The game scene: holds the player, the HUD and the spawned enemies, and runs the KungFuryStates.
	/// </summary>
	public class KungFuryRoot : SceneRoot
	{
		public Player player;
		public IAudioProvider audioProvider;
		public KungFuryHUD hud;
		public AnimatorStateMachine animatorStateMachine;
		public Quitter quitter;
		public UserData userData;

		public Enemy[] enemyPrefabs = new Enemy[0];
		public List<Enemy> enemies = new List<Enemy> ();

		private StateMachine stateMachine;

		protected override void OnValidateSceneRoot (OperationResultHandler resultHandler) {
			animatorStateMachine = GetElement<AnimatorStateMachine> ();
			player = GetElement<Player> ();
			hud = GetElement<KungFuryHUD> ();
			quitter = GetElement<Quitter> ();
			AssertTrue (enemyPrefabs.Length > 0, "enemy prefabs");
			// Player.GetHit and Player.Attack both dereference scene, so this link must be set
			// before any hit or attack.
			if (player != null) player.scene = this;
		}

		protected override void OnDisposeSceneRoot () {
			ResetAll ();
		}

		void Start () {
			userData = UserData.Load ();
			FindObjectOfType<ApplicationRoot> ().TryGetDependency (out audioProvider);

			stateMachine = new StateMachine ();
			// Every state is handed this scene before it begins.
			stateMachine.OnVerify = delegate(IState s) {
				((KungFuryState)s).scene = this;
				return s;
			};
			stateMachine.ChangeState (new StartState (false));
		}

		void Update () {
			if (stateMachine != null) stateMachine.Update ();
		}

		void FixedUpdate () {
			if (stateMachine != null) stateMachine.FixedUpdate ();
		}

		/// <summary>
		/// Removes every enemy and restores normal time.
		/// </summary>
		public void ResetAll () {
			foreach (Enemy e in enemies) e.Dispose ();
			enemies.Clear ();
			// Undoes any slow-motion that a Player attack left set.
			Time.timeScale = 1.0f;
		}

		public Enemy SpawnEnemy (Enemy prefab, Vector3 position) {
			Enemy enemy = Instantiate (prefab);
			enemy.transform.SetParent (transform);
			enemy.transform.localPosition = position;
			enemy.Reset ();
			enemy.Initialize (this);
			enemies.Add (enemy);
			return enemy;
		}

		public void DespawnEnemy (Enemy enemy) {
			enemies.Remove (enemy);
			enemy.Dispose ();
		}
	}
}
