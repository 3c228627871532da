/*
 * Syncs the player's high score with the Steam leaderboard "Arcade Mode" and fills the high score
 * list from friends' rows. Begin tries SteamAPI.Init once if needed. If Steam is still not up,
 * Begin falls back to the default state; otherwise it registers three CallResults, seeds the list
 * from the defaults, stores the player's name and account id, and asks for the board. The chain
 * then runs on Steam callbacks: board found, friends' rows downloaded, scores merged and possibly
 * uploaded, then Finished.
 */
using System;
using Facebook.MiniJSON;
using Facebook;
using UnityEngine;
using Steamworks;

namespace RenvaTra.Modules.KungFurys.States
{
	public class PostGameFetchHighscoreSteamState : PostGameStateBase
	{
		private const string HIGHSCORE_ARCADE_MODE = "Arcade Mode";

		/// <summary>
		/// Each CallResult binds one async Steam call to its handler. They are created in Begin
		/// before any handle is passed to Set.
		/// </summary>
		private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
		private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
		private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;

		private HighscoreList highscoreList;

		public PostGameFetchHighscoreSteamState () {}
		
		public override void Begin () {
			base.Begin ();
			Debug.Log ("PostGameFetchHighscoreSteamState::Begin");

			if (!SteamManager.Initialized) {
				Debug.Log ("PostGameFetchHighscoreSteamState::SteamManager not initialized, trying again");
				SteamAPI.Init();
			}

			if (SteamManager.Initialized) {
				LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
				LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnScoresDownloaded);
				LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);

				highscoreList = new HighscoreList (userData.defaultHighscore.Length, userData.defaultHighscore);

				GetPlayerData ();
				GetLeaderboard (HIGHSCORE_ARCADE_MODE);
			} else {
				Debug.LogError ("SteamManager not initialized!");
				ChangeState (new PostGameFetchHighscoreDefaultState ());
			}
		}
		#region Steam private methods

		private void GetPlayerData () {
			Debug.Log ("GetPlayerData");
			userData.name = SteamFriends.GetPersonaName ();
			// Stored as the account id string so it can be compared with each downloaded row's
			// account id to find the player.
			userData.id = SteamUser.GetSteamID ().GetAccountID ().ToString ();

			Debug.Log (userData.name);

			userData.Save ();
		}

		private void GetLeaderboard (string key) {
			Debug.Log ("GetLeaderboard");
			// Creates the board if missing, sorted descending with numeric display. The handle's
			// result arrives in OnLeaderboardFound.
			SteamAPICall_t handle = SteamUserStats.FindOrCreateLeaderboard (key, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			LeaderboardFindResult.Set(handle);
		}

		void OnLeaderboardFound (LeaderboardFindResult_t result, bool bIOFailure) {
			Debug.Log ("==================");
			Debug.Log ("OnLeaderboardFound");
			Debug.Log ("Leaderboard Found: " + result.m_bLeaderboardFound);
			Debug.Log ("bIOFailure: " + bIOFailure);
			Debug.Log ("==================");

			// Whether the board was found and whether IO failed are only logged; friends' rows 1
			// to 10 are requested regardless.
			SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries (result.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 1, 10);
			LeaderboardScoresDownloaded.Set (handle);
		}

		void OnScoresDownloaded (LeaderboardScoresDownloaded_t result, bool bIOFailure) {
			Debug.Log ("==================");
			Debug.Log ("OnScoresDownloaded");
			Debug.Log ("Entries Found: " + result.m_cEntryCount);
			Debug.Log ("bIOFailure: " + bIOFailure);
			Debug.Log ("==================");

			bool playerFound = false;
			bool submitScore = false;

			int i;

			LeaderboardEntry_t leaderboardEntry = new LeaderboardEntry_t ();

			// loop all the entries 
			for (i = 0; i < result.m_cEntryCount; i++) {
				// Reads row i with no detail values (null buffer, length 0).
				SteamUserStats.GetDownloadedLeaderboardEntry (result.m_hSteamLeaderboardEntries, i, out leaderboardEntry, null, 0);

				// found current player
				if (leaderboardEntry.m_steamIDUser.GetAccountID ().ToString () == userData.id) {
					Debug.Log ("Player found! score: " + leaderboardEntry.m_nScore);
					playerFound = true;

					// remote score is lower than local, submit
					if (leaderboardEntry.m_nScore < userData.highScore) {
						submitScore = true;
					} else if (leaderboardEntry.m_nScore > userData.highScore) {
						userData.highScore = leaderboardEntry.m_nScore;
						this.scene.hud.hiScoreLabel.SetValue (userData.highScore);
					}

					// The player's row gets the larger score. Remote 900 against local 700 writes
					// 900, which the branch above has already copied into the local high score.
					highscoreList.Replace (
						"PLAYER", 
						new HighscoreEntry (
							Mathf.Max (leaderboardEntry.m_nScore, userData.highScore),
							userData.name,
							userData.id
						)
					);

				} else {
					// other player, add to list
					if (i < this.scene.hud.postGameView.highscores.Count) {
						highscoreList.Add (new HighscoreEntry (
							leaderboardEntry.m_nScore, 
							SteamFriends.GetFriendPersonaName (leaderboardEntry.m_steamIDUser),
							leaderboardEntry.m_steamIDUser.GetAccountID ().ToString ()
						));
					}
				}
			}


			// Uploads when the player had no row or the remote score was lower. KeepBest has Steam
			// keep the higher of the stored and uploaded scores.
			if (!playerFound || submitScore) {
				if (submitScore) {
					Debug.Log ("New Highscore! submiting score: " + userData.highScore);
				} else {
					Debug.Log ("First Entry! submiting score: " + userData.highScore);
				}
				SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(result.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, (int)userData.highScore, null, 0);
				LeaderboardScoreUploaded.Set (handle);
			}

			// Runs right after the upload is requested, without waiting for OnScoreUploaded.
			Finished ();
		}

		/// <summary>
		/// Only logs the upload outcome; nothing here changes state.
		/// </summary>
		void OnScoreUploaded (LeaderboardScoreUploaded_t result, bool bIOFailure) {
			Debug.Log ("==================");
			Debug.Log ("OnScoreUploaded");
			Debug.Log ("bIOFailure: " + bIOFailure);
			Debug.Log ("Success: " + result.m_bSuccess);
			Debug.Log ("Score: " + result.m_nScore);
			Debug.Log ("Score Changed: " + result.m_bScoreChanged);
			Debug.Log ("New Global Rank: " + result.m_nGlobalRankNew);
			Debug.Log ("Old Global Rank: " + result.m_nGlobalRankPrevious);
			Debug.Log ("==================");

		}

		private void Finished() {
			Debug.Log ("Finished");
			this.scene.hud.postGameView.SetHighscores (highscoreList.ToArray ());
			ChangeState (new PostGameIdleState ());
		}
		#endregion

	}
}
