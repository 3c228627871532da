/*
 * Makes sure the Unibill store is loaded and reports true or false to the constructor's callback.
 * Already initialised reports true, and no network reports false. Otherwise it loads the store and
 * arms a timeout of 2 * Mathf.PI (about 6.28) in the ChainReaction, which Update must tick. When
 * the timeout fires, it clears Unibill's callbacks and reports false.
 */
using System;
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;
using RenvaTra.ChainReactions;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameInitStoreUnibillState : PostGameStateBase
	{
		private ChainReaction timeOutReaction = new ChainReaction ();
		private Action<bool> onComplete;

		public PostGameInitStoreUnibillState (Action<bool> onComplete) {
			this.onComplete = onComplete;
		}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameInitStoreUnibillState::Begin");

			// already loaded
			if (Unibiller.Initialised) {
				Finish (true);
				return;
			}

			// no internet
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Finish (false);
				return;
			}


			UnibillUtility.Load (
				delegate() { 
					Finish (true); 
				},
				delegate() {
					Finish (false); 
				}
			);

			timeOutReaction.AddDelay (2 * Mathf.PI);
			timeOutReaction.AddAction (delegate() {
				UnibillUtility.ClearCallbacks ();
				Finish (false);
			});
		}

		private void Finish (bool success) {
			// Clearing the timeout first stops it from reporting a second time after a load
			// callback has already finished.
			timeOutReaction.Clear ();
			onComplete (success);
		}

		public override void Update () {
			base.Update ();
			timeOutReaction.Update ();
		}
	}
}
