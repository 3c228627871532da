/*
 * Logs out of Facebook and returns straight to PostGameInitState.
 */
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameFacebookLogoutState : PostGameStateBase
	{
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFacebookLogoutState::Begin");
			FB.Logout ();
			ChangeState (new PostGameInitState ());
		}
	}
}
