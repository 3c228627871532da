using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	/// <summary>
	/// The local list: the default rows with the player's own.
	/// </summary>
	public class PostGameFetchHighscoreDefaultState : PostGameStateBase
	{
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFetchHighscoreDefaultState::Begin");
			HighscoreList highscoreList = new HighscoreList (scene.hud.postGameView.highscores.Count, userData.defaultHighscore);
			scene.hud.postGameView.SetHighscores (highscoreList.ToArray ());
			ChangeState (new PostGameIdleState ());
		}
	}
}
