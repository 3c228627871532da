using UnityEngine;
using UnityEngine.Advertisements;

namespace RenvaTra.Modules.KungFurys.States
{
	/// <summary>
	/// Shows an ad unless no-ads was bought or none is ready, then starts a new game.
	/// </summary>
	public class PostGameAdState : PostGameStateBase
	{
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameAdState::Begin");
			if (UnibillUtility.NoAdsBought || !Advertisement.IsReady ()) {
				Finish ();
				return;
			}
			Advertisement.Show (null, new ShowOptions { resultCallback = delegate(ShowResult result) { Finish (); } });
		}

		void Finish () {
			ChangeState (new StartState (true));
		}
	}
}
