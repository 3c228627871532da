/*
 * Runs the Unibill store setup when supported, then moves to high score fetching whether setup
 * succeeded or not. Without Unibill, it goes straight to fetching.
 */
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameInitStoreState : PostGameStateBase
	{
		public PostGameInitStoreState () {}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameInitStoreState::Begin");

			if (PlatformSupport.UnibillSupported) {
				ChangeState (
					new PostGameInitStoreUnibillState (delegate(bool success) { 
						ChangeState (new PostGameFetchHighscoreState ());
					})
				);
			} else {
				ChangeState (new PostGameFetchHighscoreState ());
			}

		}
	}
}
