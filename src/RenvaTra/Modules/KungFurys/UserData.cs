using UnityEngine;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// The player's scores and identity. highScore, name, id and the games played are kept in
	/// PlayerPrefs; score and chains last for one game.
	/// </summary>
	public class UserData
	{
		public int score;
		public int highScore;
		public string name;
		public string id;
		public int[] chains = new int[0];
		public int ApproximateGamesPlayed;

		/// <summary>
		/// The local list: a few made-up rows and the player's own, keyed "PLAYER".
		/// </summary>
		public HighscoreEntry[] defaultHighscore {
			get {
				return new HighscoreEntry[] {
					new HighscoreEntry (50000, "NEON", "DEFAULT1"),
					new HighscoreEntry (30000, "ZAPP", "DEFAULT2"),
					new HighscoreEntry (20000, "HACK", "DEFAULT3"),
					new HighscoreEntry (10000, "LAZR", "DEFAULT4"),
					new HighscoreEntry (5000, "DINO", "DEFAULT5"),
					new HighscoreEntry (2500, "COPS", "DEFAULT6"),
					new HighscoreEntry (1000, "BYTE", "DEFAULT7"),
					new HighscoreEntry (highScore, name, "PLAYER")
				};
			}
		}

		public static UserData Load () {
			UserData data = new UserData ();
			data.highScore = PlayerPrefs.GetInt ("highScore", 0);
			data.name = PlayerPrefs.GetString ("name", "YOU");
			data.id = PlayerPrefs.GetString ("id", "PLAYER");
			data.ApproximateGamesPlayed = PlayerPrefs.GetInt ("gamesPlayed", 0);
			return data;
		}

		public void Save () {
			PlayerPrefs.SetInt ("highScore", highScore);
			PlayerPrefs.SetString ("name", name);
			PlayerPrefs.SetString ("id", id);
			PlayerPrefs.SetInt ("gamesPlayed", ApproximateGamesPlayed);
			PlayerPrefs.Save ();
		}
	}
}
