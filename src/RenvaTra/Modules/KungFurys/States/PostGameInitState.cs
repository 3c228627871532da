/*
 * Opens the post-game screen. It shows loading, hides the high score list, shows the post-game
 * view with final and best scores, plays the new-best or old-best animation, and moves on to store
 * setup.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameInitState : PostGameStateBase
	{
		public PostGameInitState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameInitState::Begin");
			
			scene.hud.ShowLoading (true);
			scene.hud.animatorStateMachine.ChangeState ("#hidehighscorelist");
			scene.hud.animatorStateMachine.ChangeState ("#showpostgameview");

			scene.hud.finalScoreLabel.SetValue (userData.score);
			scene.hud.hiScoreLabel.SetValue (userData.highScore);

			// A score equal to the high score, such as 1500 and 1500, plays the new-best
			// animation.
			if (userData.score == userData.highScore) {
				scene.hud.animatorStateMachine.ChangeState ("#scorenewbest");
			} else {
				scene.hud.animatorStateMachine.ChangeState ("#scoreoldbest");
			}

			ChangeState (new PostGameInitStoreState ());
		}
	}
}
