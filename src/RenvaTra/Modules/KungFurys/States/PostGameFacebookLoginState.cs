/*
 * Shows loading, hides the high-score list and asks Facebook to log in. Whatever the result, it
 * returns to PostGameInitState; an error is only logged.
 */
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameFacebookLoginState : PostGameStateBase
	{
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFacebookLoginState::Begin");
			scene.hud.ShowLoading (true);
			scene.hud.animatorStateMachine.ChangeState ("#hidehighscorelist");
			FB.Login ("public_profile,user_friends,publish_actions", delegate(FBResult result) {
				if (!string.IsNullOrEmpty (result.Error)) Debug.Log ("Facebook login failed: " + result.Error);
				ChangeState (new PostGameInitState ());
			});
		}
	}
}
