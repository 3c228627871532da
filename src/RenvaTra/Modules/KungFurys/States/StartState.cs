
/*
 * Begins a new run. It leaves the demo view, stops game sound effects, unmutes the sfx bus and
 * plays the coin sound. It then resets the score, labels, health and scene, spawns or respawns the
 * player, and enters GamePlayState from that callback. Update, FixedUpdate, End and pause handling
 * are empty, so the state only waits for the callback.
 */
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class StartState : KungFuryState
	{
		bool respawn;


		public StartState (bool respawn) {
			this.respawn = respawn;
		}
		
		public override void Begin () {
			Debug.Log ("KungFury.StartState.Begin");
			
			
			scene.animatorStateMachine.ChangeState ("#view_demo_out");
			scene.audioProvider.StopChannel ("sfxGame");
			scene.audioProvider.SetBusMute ("sfx", false);
			scene.audioProvider.PlayUnique ("sfxCoinInsert");
			
			// The score is zeroed before the label is set, so the label shows 0.
			userData.score = 0;
			scene.hud.scoreLabel.SetValue(userData.score);
			scene.hud.hiScoreLabel.SetValue(userData.highScore);
			scene.hud.healthDisplay.SetMaxHealth (scene.player.maxHealth);
			scene.hud.healthDisplay.SetHealth (scene.player.maxHealth);
			
			scene.ResetAll();
			
			// respawn picks Respawn over Spawn; both continue to GamePlayState.
			if (respawn) {
				scene.player.Respawn (delegate() {
					ChangeState (new GamePlayState ());
				});
			} else {
				scene.player.Spawn (delegate() {
					ChangeState (new GamePlayState ());
				});
			}
		}
		
		public override void Update()
		{
		}
		
		public override void FixedUpdate()
		{
		}

		public override void End()
		{
		}

		public override void OnApplicationPaused(bool pPaused)
		{
		}
	}
}
