/*
 * Restores Unibill transactions and tells the player the outcome. If the store is not initialised,
 * it first runs PostGameInitStoreUnibillState, whose callback restores on success or shows the
 * failure message. Every outcome message returns to PostGameInitState when dismissed.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameRestorePurchaseUnibillState : PostGameStateBase
	{
		public PostGameRestorePurchaseUnibillState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameRestorePurchaseUnibillState::Begin");

			if (Unibiller.Initialised) {
				Restore ();
				return;
			}

			ChangeState (
				new PostGameInitStoreUnibillState (
					delegate(bool success) { 
						// The callback runs on this instance, so Restore and ShowError use this
						// object's handlers after the state has changed.
						if (success) {
							Restore ();
						} else {
							ShowError ();
						}
					}
				)
			);
		}

		private void Restore () {
			// Subscribing before restoreTransactions means a result raised during the call is
			// still handled.
			StartListen ();
			Unibiller.restoreTransactions ();
		}

		private void StartListen () {
			Unibiller.onTransactionsRestored += OnTransactionsRestored;
		}

		private void StopListen () {
			Unibiller.onTransactionsRestored -= OnTransactionsRestored;
		}

		/// <summary>
		/// Unsubscribes first. A successful restore then shows succeeded if no-ads is now owned, or
		/// nothing-to-restore if not; a failed restore shows the failure message.
		/// </summary>
		private void OnTransactionsRestored (bool success) {
			StopListen ();
			if (success) {
				scene.hud.ShowLoading (false);
				if (UnibillUtility.NoAdsBought) {
					scene.hud.modalMessage.ShowMessage (
						"msg_restore_purchase_succeeded",
						delegate() {
							ChangeState (new PostGameInitState ());
						}
					);
					return;
				}

				scene.hud.modalMessage.ShowMessage (
					"msg_restore_purchase_nothing_to_restore",
					delegate() {
						ChangeState (new PostGameInitState ());
					}
				);
			} else {
				ShowError ();
			}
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
