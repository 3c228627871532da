/*
 * Buys the no-ads product through Unibill when it is initialised, and otherwise shows the
 * purchase-failed message. Each event handler unsubscribes all three handlers. Completion or
 * cancellation returns to PostGameInitState. Failure shows the message, and dismissing it does the
 * same.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGamePurchaseUnibillState : PostGameStateBase
	{
		public PostGamePurchaseUnibillState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGamePurchaseUnibillState::Begin");
			if (Unibiller.Initialised) {
				// Subscribing first means an event raised during initiatePurchase still reaches
				// the handlers.
				StartListen ();
				Unibiller.initiatePurchase ("se.renvatra.kungfurygame.noads.test");
				return;
			}
			
			ShowError ();
		}

		void StartListen () {
			Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
			Unibiller.onPurchaseCancelled += OnPurchaseCancelled;
			Unibiller.onPurchaseFailed += OnPurchaseFailed;
		}

		void StopListen () {
			Unibiller.onPurchaseCompleteEvent -= OnPurchaseComplete;
			Unibiller.onPurchaseCancelled -= OnPurchaseCancelled;
			Unibiller.onPurchaseFailed -= OnPurchaseFailed;
		}

		void OnPurchaseComplete (PurchaseEvent purchase) {
			ChangeState (new PostGameInitState ());
			StopListen ();

		}

		void OnPurchaseCancelled (PurchasableItem item) {
			StopListen ();
			ChangeState (new PostGameInitState ());
		}

		void OnPurchaseFailed (PurchasableItem item) {
			StopListen ();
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
