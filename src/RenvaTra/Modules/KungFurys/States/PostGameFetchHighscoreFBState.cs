/*
 * Merges the player's Facebook-stored score with the local high score, loads the app's score list
 * and then moves to the idle state. Begin uses Facebook only when it is initialized and logged in,
 * and falls back to the default state otherwise. If Facebook is not initialized, Begin calls
 * FB.Init once and re-enters a new instance with lastTry set, so a second miss also falls back.
 * Any request error falls back to local user data or to the default high scores.
 */
using System;
using Facebook.MiniJSON;
using Facebook;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameFetchHighscoreFBState : PostGameStateBase
	{
		/// <summary>
		/// True only on the instance created from the FB.Init callback, so initialization is
		/// attempted at most once per pass through this state.
		/// </summary>
		bool lastTry;

		public PostGameFetchHighscoreFBState (bool lastTry = false) {
			this.lastTry = lastTry;	
		}

		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFetchHighscoreFBState::Begin");

			if (FB.IsInitialized) {
				if (FB.IsLoggedIn) {
					SetupFacebookHighscoreState ();
				} else {
	            	ChangeState (new PostGameFetchHighscoreDefaultState ());
				}
				return;
			}

			if (lastTry) {
				ChangeState (new PostGameFetchHighscoreDefaultState ());
				return;
			}

			FB.Init (delegate() {
				ChangeState (new PostGameFetchHighscoreFBState (true));
			});
		}

		private void SetupFacebookHighscoreState () {
			// isRemoteData is true only when a score for this app was found on the user's scores.
			GetRemoteUserHiScore (delegate(string remoteName, int remoteHighscore, bool isRemoteData) {
				userData.name = remoteName;

				// The higher score wins. Remote 1200 against local 900 makes the local high score
				// 1200 and updates the label, while remote 800 leaves 900 in place.
				if (remoteHighscore > userData.highScore) {
					userData.highScore = remoteHighscore;
					scene.hud.hiScoreLabel.SetValue (userData.highScore);
				}
				userData.Save ();

				// The player's own entry, using the merged score and the Facebook user id, is
				// appended to whatever list comes back, including the fallback list.
				GetRemoteHighscoreList (delegate(HighscoreList highscoreList) {
					highscoreList.Add (new HighscoreEntry (
						userData.highScore,
						userData.name,
						FB.UserId
					));
					Finished (highscoreList);
				});

				// Writes the merged score back when remote data existed. The request is issued
				// right after the list request without waiting for it, and its result is ignored.
				if (isRemoteData) {
					SetRemoteUserHiScore (userData.highScore, delegate() {});
				}
			});
		}

		private void GetRemoteUserHiScore (Action <string, int, bool> onComplete) {
			// The user's scores can cover several apps, so only the entry whose application id
			// equals FB.AppId is used. The first match ends the search.
			FB.API (string.Format ("/{0}/scores", FB.UserId), HttpMethod.GET, delegate(FBResult result) {
				if (String.IsNullOrEmpty (result.Error)) {
					var dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
					bool foundAppData = false;

					var data = dict ["data"] as List<object>;

					foreach (Dictionary<string, object> entry in data) {
						var application = ((Dictionary<string, object>)entry ["application"]);
						var user = ((Dictionary<string, object>)entry ["user"]);

						if ((string)application ["id"] == FB.AppId) {
							foundAppData = true;
							onComplete (user ["name"].ToString(), Int32.Parse (entry ["score"].ToString()), true);
							return;
						}
					}

					// first time, create remote data
					if (!foundAppData) {
						// With no entry for this app, the local high score is posted first, and
						// the local data is reported with isRemoteData false once the post
						// returns.
						SetRemoteUserHiScore (userData.highScore, delegate() {
							onComplete (userData.name, userData.highScore,false);
						});
					} else {
						onComplete (userData.name, userData.highScore,false);
					}
				} else {
					// no remote data found because of error, use local data
					onComplete (userData.name, userData.highScore,false);
				}
			});
		}

		/// <summary>
		/// Posts the score as a form parameter. onComplete runs whatever the response is, including
		/// on an error.
		/// </summary>
		private void SetRemoteUserHiScore (int score, Action onComplete) {
			Dictionary<string, string> parameters = new Dictionary<string, string> ();
			parameters ["score"] = score.ToString ();

			FB.API (string.Format ("/{0}/scores", FB.UserId), HttpMethod.POST, delegate(FBResult x) {
				if (onComplete != null) {
					onComplete ();
				}
			}, parameters);
		}

		private void GetRemoteHighscoreList (Action <HighscoreList> onComplete) {
			// The number of rows in the post-game view is passed as the limit in the query.
			FB.API (string.Format ("/{0}/scores?fields=score,user.limit({1})", FB.AppId, scene.hud.postGameView.highscores.Count), HttpMethod.GET, delegate(FBResult result) {
				if (String.IsNullOrEmpty (result.Error)) {
					Debug.Log ("#### WHAT IS THIS I DON'T EVEN ####");
					Debug.Log (result.Text);
					onComplete (ParseFBHighscore (result.Text));
				} else {
					// no remote data found because of error, use local data
					onComplete (new HighscoreList (userData.defaultHighscore.Length, userData.defaultHighscore));
				}
			});
		}

		private HighscoreList ParseFBHighscore (string jsonString) {
			// Starts from the default high scores with capacity equal to the view's row count.
			// Entries that fail validation are skipped.
			var highscoreList = new HighscoreList (scene.hud.postGameView.highscores.Count, userData.defaultHighscore);

			var dict = Json.Deserialize (jsonString) as Dictionary<string, object>;

			var data = dict ["data"] as List<object>;

			for (int i = 0; i < data.Count; i++) {
				var entryData = data [i] as Dictionary<string, object>;

				if (ValidateHighscoreEntryData (entryData)) {
					highscoreList.Add (CreateEntryFromFBData (entryData));
				}
			}

			return highscoreList;

		}

		private bool ValidateHighscoreEntryData (Dictionary<string, object> data) {
			if (data.ContainsKey ("user")) {
				var user = (Dictionary<string, object>)data ["user"];
				// An entry counts only when it has a user holding both name and id, and a score;
				// an entry without a user returns false.
				return (user.ContainsKey ("name") && user.ContainsKey ("id") && data.ContainsKey ("score"));
			}
			return false;
		}

		private HighscoreEntry CreateEntryFromFBData (Dictionary<string, object> data) {
			var user = (Dictionary<string, object>)data ["user"];
			// Int32.Parse throws if the score text is not an integer.
			int score = Int32.Parse (data ["score"].ToString ());

			var entry = new HighscoreEntry ();
			entry.score = score;
			entry.name = user ["name"].ToString ();
			entry.id = user ["id"].ToString ();


			return entry;
		}

		private void Finished(HighscoreList highscoreList) {
			this.scene.hud.postGameView.SetHighscores (highscoreList.ToArray ());
			ChangeState (new PostGameIdleState ());
		}
	}
}
