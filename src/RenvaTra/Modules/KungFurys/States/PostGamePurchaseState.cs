/*
 * Starts a purchase. It shows loading, hides the high score list and hands off to the Unibill
 * purchase state when supported. Otherwise it shows the purchase-failed message, and dismissing
 * that message restarts at PostGameInitState.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGamePurchaseState : PostGameStateBase
	{
		public PostGamePurchaseState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGamePurchaseState::Begin");

			scene.hud.ShowLoading (true);
			scene.hud.animatorStateMachine.ChangeState ("#hidehighscorelist");

			if (PlatformSupport.UnibillSupported) {
				ChangeState (new PostGamePurchaseUnibillState ());
				return;
			}

			ShowError ();
		}

		private void ShowError () {
			scene.hud.ShowLoading (false);
			scene.hud.modalMessage.ShowMessage (
				"msg_purchase_failed",
				delegate() {
					ChangeState (new PostGameInitState ());
				}
			);
		}

	}
}
