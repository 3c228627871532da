/*
 * Shows the high score list and waits for the player to continue, buy, restore or use Facebook.
 * Begin subscribes to the quitter's ask-quit and resume events and End removes them, so the two
 * must stay paired. While paused, the Ok input and button listeners are off, and resume rebuilds
 * the buttons. When analytics is supported, Begin also sends a "Game Session End" event.
 */
using Facebook.MiniJSON;
using Facebook;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameIdleState : PostGameStateBase
	{
		/// <summary>
		/// Cleared while the quitter is asking to quit, so the Ok press cannot continue the game
		/// during that prompt.
		/// </summary>
		bool inputEnabled = true;
		private KungFuryInput input = new KungFuryInput ();

		public PostGameIdleState () {}

		public override void Begin () {
			base.Begin ();
			scene.quitter.onAskQuit += OnPause;
			scene.quitter.onResume += OnUnPause;

			Debug.Log ("PostGameIdleState::Begin");

			scene.hud.ShowLoading (false);
			scene.hud.animatorStateMachine.ChangeState ("#showhighscorelist");

			SetupButtons ();

			if (PlatformSupport.UnityAnalyticsSupported) {
				// Longest chain is the maximum of userData.chains, and 0 for an empty array. For
				// example, chains {3, 7, 2} report longestChain 7 and chains 3.
				int longestChain = 0;
				for (var i = 0; i < userData.chains.Length; ++i) {
					if (userData.chains[i] > longestChain) {
						longestChain = userData.chains[i];
					}
				}

				// all the values in the users analytics'es
				var values = new Dictionary<string, object>(10);
				values.Add("score_int", userData.score);
				values.Add("longestChain", longestChain);
				values.Add("chains", userData.chains.Length);
				values.Add("gamesPlayed", userData.ApproximateGamesPlayed);

				Debug.Log(string.Format("Game Session End: score({0}), longestChain({1}), chains({2}), gamesPlayed({3}),", userData.score, longestChain, userData.chains.Length, userData.ApproximateGamesPlayed));
				UnityAnalytics.CustomEvent("Game Session End", values);

			}
		}

		public override void Update () {
			base.Update ();
			// An Ok press goes through the same handler as clicking continue.
			if (inputEnabled && input.Ok.WasPressed) {
				OnContinueButtonPressed (scene.hud.postGameView.continueButton);
			}

		}

		public override void End () {
			base.End ();
			scene.quitter.onAskQuit -= OnPause;
			scene.quitter.onResume -= OnUnPause;

			RemoveAllButtonListeners ();
		}

		private void SetupButtons () {
			ShowContinueButton (true);
			ShowRestorePurchaseButton (false);
			// The purchase button appears only when Unibill is supported and initialised and the
			// no-ads product is not yet bought.
			ShowPurchaseButton (PlatformSupport.UnibillSupported && Unibiller.Initialised && !UnibillUtility.NoAdsBought);
			ShowFacebookButton (PlatformSupport.FacebookSupported && FB.IsInitialized);
		}

		void OnPause () {
			inputEnabled = false;
			RemoveAllButtonListeners ();
		}

		void OnUnPause () {
			inputEnabled = true;
			SetupButtons ();
		}

		#region Button callback overrides
		protected override void OnFacebookButtonPressed (RedirectedInputButton button) {
			Debug.Log ("OnFacebookButtonPressed");
			// The Facebook button toggles: a logged-in user goes to logout, anyone else to login.
			if (FB.IsLoggedIn) {
				ChangeState (new PostGameFacebookLogoutState ());
				return;
			}
			ChangeState (new PostGameFacebookLoginState ());
		}
        
		protected override void OnContinueButtonPressed (RedirectedInputButton button) {
			scene.hud.animatorStateMachine.ChangeState ("#hidepostgameview");
			ChangeState (new PostGameAdState ());

		}

		protected override void OnPurchaseButtonPressed (RedirectedInputButton button) {
			ChangeState (new PostGamePurchaseState ());
		}

		protected override void OnRestorePurchaseButtonPressed (RedirectedInputButton button) {
			ChangeState (new PostGameRestorePurchaseState ());
		}
		#endregion
	}
}
