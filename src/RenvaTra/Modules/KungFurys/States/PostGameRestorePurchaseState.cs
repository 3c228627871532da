/*
 * Starts restoring purchases. It shows loading, hides the high score list and hands off to the
 * Unibill restore state when supported. Otherwise it shows the restore-failed message, and
 * dismissing that message returns to PostGameInitState.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameRestorePurchaseState : PostGameStateBase
	{
		public PostGameRestorePurchaseState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameRestorePurchaseState::Begin");

			scene.hud.ShowLoading (true);
			scene.hud.animatorStateMachine.ChangeState ("#hidehighscorelist");

			if (PlatformSupport.UnibillSupported) {
				ChangeState (new PostGameRestorePurchaseUnibillState ());
				return;
			}

			ShowError ();
		}

		private void ShowError () {
			scene.hud.ShowLoading (false);
			scene.hud.modalMessage.ShowMessage (
				"msg_restore_purchase_failed",
				delegate() {
					ChangeState (new PostGameInitState ());
				}
				);
		}

	}
}
