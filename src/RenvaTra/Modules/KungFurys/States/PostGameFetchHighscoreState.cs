using Facebook.MiniJSON;
using Facebook;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameFetchHighscoreState : PostGameStateBase
	{

		public PostGameFetchHighscoreState () {}
		
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFetchHighscoreState::Begin");

			// Facebook takes precedence over Steam. With neither supported, local scores are
			// shown.
			if (PlatformSupport.FacebookSupported) {
				ChangeState (new PostGameFetchHighscoreFBState ());
				return;
			}
			
			if (PlatformSupport.SteamSupported) {
				ChangeState (new PostGameFetchHighscoreSteamState ());
				return;
			}

			ChangeState (new PostGameFetchHighscoreDefaultState ());
		}
	}
}
