/*
 * Brings the game scene to game over and checks the post-game flow. The flags given to Scene.Load
 * choose the platform services (unibill, facebook, steam, analytics or none), and the fake FB,
 * SteamAPI and Unibiller are seeded after Play and before Die. Die sets the score and best, then
 * drops the player from one heart. The tests then read the HUD labels, the rows of the post-game
 * highscore list, the logged lines, and the root's private state machine, read by reflection. Idle
 * means that machine has reached PostGameIdleState.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using RenvaTra.InCommon.StateMachines;
using RenvaTra.Modules.KungFurys;
using RenvaTra.Modules.KungFurys.States;
using Xunit;

// The post-game screens, from game over in the game scene with the platform flags of the host.
public class PostGameTests
{
	static KungFuryRoot root;
	static List<string> L => EngineLoop.lines;
	/// <summary>
	/// The row texts in the order the view holds them, so index 5 is the row shown as "6.".
	/// </summary>
	static string[] Rows => root.hud.postGameView.highscores.Select(r => r.GetComponent<Text>().text).ToArray();
	static string Shown(Component c) => c.GetComponent<Text>().text;
	/// <summary>
	/// Reads the private field by name; a renamed field makes GetValue fail on the null FieldInfo.
	/// </summary>
	static StateMachine Machine => (StateMachine)typeof(KungFuryRoot).GetField("stateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(root);
	static bool Idle => Machine.currentState is PostGameIdleState;
	static PostGameView View => root.hud.postGameView;

	static void Play(params string[] flags) {
		Scene.Load("game", flags);
		EngineLoop.Frames(10);
		root = Scene.Find<KungFuryRoot>();
	}

	// Game over as an enemy brings it: the last heart lost, the death played out.
	static void Die(int score, int best = 0, int frames = 40) {
		root.userData.score = score;
		root.userData.highScore = best;
		// With one heart left, the single GetHit below ends the game.
		root.player.health = 1;
		root.player.GetHit(null);
		EngineLoop.Frames(frames);
	}

	/// <summary>
	/// Five frames let the click's state change run; Key holds the key for one frame.
	/// </summary>
	static void Click(string button) { EngineLoop.Click(button); EngineLoop.Frames(5); }
	static void Key(KeyCode key) { EngineLoop.Hold(key); EngineLoop.Frames(1); }

	/// <summary>
	/// Best 0 is below the score of 700, so 700 is shown and the best is new; best 9000 beats 700
	/// and stays with the old-best trigger.
	/// </summary>
	[Theory]
	[InlineData(0, "700", "#scorenewbest")]
	[InlineData(9000, "9000", "#scoreoldbest")]
	public void InitShowsTheScoresAndWhetherTheBestIsNew(int best, string shownBest, string tag) {
		Play();
		Die(700, best);
		Assert.Equal("700", Shown(root.hud.finalScoreLabel));
		Assert.Equal(shownBest, Shown(root.hud.hiScoreLabel));
		// Exactly one score trigger fires on the HUD.
		Assert.Single(L, l => l.StartsWith("Animator HUD: #score"));
		Assert.Contains("Animator HUD: " + tag, L);
	}

	[Fact]
	public void LocalHighscoresAreTheDefaultRowsWithThePlayersOwn() {
		Play();
		Die(3000);
		Assert.True(Idle);
		// Without services the player's 3000 sits between DINO 5000 and COPS 2500, sixth of eight.
		Assert.Equal(new[] { "1. NEON 50000", "2. ZAPP 30000", "3. HACK 20000", "4. LAZR 10000", "5. DINO 5000", "6. YOU 3000", "7. COPS 2500", "8. BYTE 1000" }, Rows);
		Assert.True(View.continueButton.gameObject.activeSelf);
		Assert.False(View.purchaseButton.gameObject.activeSelf || View.restorePurchaseButton.gameObject.activeSelf || View.facebookButton.gameObject.activeSelf);
		Scene.NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StoreLoadsThroughUnibillOrIsSkippedWithoutInternet(bool online) {
		Play("unibill");
		// Set before Die, so the store setup at game over finds no connection.
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		Die(3000);
		Assert.Equal(online, Unibiller.Initialised);
		Assert.Equal(online, View.purchaseButton.gameObject.activeSelf);
		Assert.True(Idle);
		Assert.Equal("6. YOU 3000", Rows[5]);
	}

	[Fact]
	public void StoreWithoutAnswerTimesOutAndTheFlowGoesOn() {
		Play("unibill");
		Unibiller.onBillerReady += s => UnibillUtility.ClearCallbacks(); // the answer never reaches the game
		Die(3000, 0, 180);
		// After 180 frames the flow is still waiting on the store, before the highscore fetch.
		Assert.DoesNotContain("PostGameFetchHighscoreState::Begin", L);
		EngineLoop.Frames(30); // past 2*PI seconds
		Assert.True(Idle);
		Assert.Equal("6. YOU 3000", Rows[5]);
	}

	/// <summary>
	/// Switches the local user to the given id and name, then logs in and posts the score as that
	/// user; the id and name are not put back.
	/// </summary>
	static void FbScore(string id, string name, int score) {
		FB.LocalUserId = id;
		FB.LocalUserName = name;
		FB.Init(() => { });
		FB.Login("", r => { });
		FB.API("/me/scores", HttpMethod.POST, r => { }, new Dictionary<string, string> { { "score", score.ToString () } });
	}

	// The player's remote score is read (a higher one becomes the best) and the best posted; the app's scores merged.
	[Theory]
	[InlineData(9000, 9000)]
	[InlineData(100, 3000)]
	public void FacebookHighscoresMergeTheAppsScoresWithThePlayersBest(int remote, int best) {
		Play("facebook");
		// The player's id is saved first, so the second FbScore posts for the player under the
		// name "Local Tester".
		string me = FB.LocalUserId;
		// The rival's 40000 takes the second row in both cases.
		FbScore("100000000000009", "Rival Fighter", 40000);
		FbScore(me, "Local Tester", remote);
		Die(3000);
		Assert.True(Idle);
		Assert.Equal(best.ToString(), Shown(root.hud.hiScoreLabel));
		Assert.Equal("2. Rival Fighter 40000", Rows[1]);
		Assert.Contains(Rows, r => r.EndsWith(". Local Tester " + best));
		// Reading the scores back shows the best that was posted.
		FB.API("/me/scores", HttpMethod.GET, r => Assert.Contains("\"score\":" + best + ",", r.Text));
	}

	[Fact]
	public void FacebookButtonLogsInThenOutAndGoesBackToInit() {
		Play("facebook");
		Die(3000);
		Assert.Equal("6. YOU 3000", Rows[5]); // not logged in: the local list
		int m = Scene.Mark();
		Click("ButtonFacebook");
		// Logging in sends the flow back through init, so the list is refetched with the player's
		// name.
		Assert.True(FB.IsLoggedIn && Idle);
		Assert.Contains("PostGameInitState::Begin", Scene.Since(m));
		Assert.Contains(Rows, r => r.EndsWith(" Local Tester 3000"));
		Click("ButtonFacebook");
		Assert.False(FB.IsLoggedIn);
		Assert.True(Idle);
		Assert.DoesNotContain(Rows, r => r.Contains("Local Tester"));
	}

	/// <summary>
	/// The player's id and name are saved and put back after the upload, so the game still sees the
	/// player as the local user.
	/// </summary>
	static void SteamScore(uint id, string name, int score) {
		uint me = SteamAPI.LocalUserId;
		string my = SteamAPI.LocalUserName;
		SteamAPI.LocalUserId = id;
		SteamAPI.LocalUserName = name;
		CallResult<LeaderboardFindResult_t>.Create((r, io) => SteamUserStats.UploadLeaderboardScore(r.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0))
			.Set(SteamUserStats.FindOrCreateLeaderboard("Arcade Mode", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
		// RunCallbacks delivers the find result, whose handler uploads with keep-best.
		SteamAPI.RunCallbacks();
		SteamAPI.LocalUserId = me;
		SteamAPI.LocalUserName = my;
	}

	// The player's board score: none (first entry) and lower get the local best uploaded; higher becomes the best.
	[Theory]
	[InlineData(0, 3000, true)]
	[InlineData(100, 3000, true)]
	[InlineData(9000, 9000, false)]
	public void SteamHighscoresReadFriendsAndUploadAHigherLocalBest(int board, int best, bool upload) {
		Play("steam");
		SteamScore(10000002, "Rival", 40000);
		// Board 0 leaves the player with no entry on the board.
		if (board > 0) SteamScore(SteamAPI.LocalUserId, SteamAPI.LocalUserName, board);
		Die(3000);
		Assert.True(Idle);
		Assert.Equal(best.ToString(), Shown(root.hud.hiScoreLabel));
		Assert.Equal("2. Rival 40000", Rows[1]);
		Assert.Equal("Local Player", root.userData.name);
		Assert.Contains(Rows, r => r.EndsWith(" " + best));
		// The upload logs the score line only when the local best is sent.
		Assert.Equal(upload, L.Contains("Score: 3000"));
	}

	[Theory]
	[InlineData("button")]
	[InlineData("key")]
	[InlineData("noads")]
	public void ContinueGoesThroughTheAdToARespawn(string how) {
		// The no-ads case needs the store to record the purchase.
		Play(how == "noads" ? "unibill" : "none");
		if (how == "noads") Unibiller.MarkBought(UnibillUtility.NO_ADS_ID);
		Die(3000);
		int m = Scene.Mark();
		if (how == "key") Key(KeyCode.Return); else EngineLoop.Click("ButtonContinue");
		EngineLoop.Frames(10);
		var s = Scene.Since(m);
		Assert.Contains("PostGameAdState::Begin", s);
		// With no-ads bought, the ad state still runs but shows no ad.
		Assert.Equal(how != "noads", s.Contains("Ad would show"));
		Assert.Contains("Animator Player: #respawn", s);
		Assert.Contains("KungFury.GamePlayState.Begin", s);
	}

	[Fact]
	public void PurchaseFailsOnTheUnpaidStoreThenBackToInit() {
		Play("unibill");
		Die(3000);
		EngineLoop.Click("ButtonPurchase");
		Assert.Equal("Text Message: msg_purchase_failed", L.Last());
		int m = Scene.Mark();
		Click("ButtonModalOk");
		Assert.Contains("PostGameInitState::Begin", Scene.Since(m));
		Assert.True(Idle);
	}

	[Theory]
	[InlineData("unibill", false, "msg_restore_purchase_nothing_to_restore")]
	[InlineData("unibill", true, "msg_restore_purchase_succeeded")]
	[InlineData("none", false, "msg_restore_purchase_failed")]
	public void RestoreShowsItsOutcomeThenBackToInit(string flag, bool bought, string message) {
		Play(flag);
		if (bought) Unibiller.MarkBought(UnibillUtility.NO_ADS_ID);
		Die(3000);
		// The restore state is entered directly on the machine rather than through a button.
		Machine.ChangeState(new PostGameRestorePurchaseState());
		Assert.Contains("Text Message: " + message, L);
		int m = Scene.Mark();
		Click("ButtonModalOk");
		Assert.Contains("PostGameInitState::Begin", Scene.Since(m));
		Assert.True(Idle);
	}

	[Fact]
	public void QuitPromptStopsKeysAndButtonsUntilResumed() {
		// Both flags, so the purchase and Facebook buttons are live while the prompt is open.
		Play("unibill", "facebook");
		Die(3000);
		Key(KeyCode.Escape);
		// Marked after Escape opens the prompt, so Return and the three clicks are checked; the
		// same mark also covers the continue after resuming.
		int m = Scene.Mark();
		Key(KeyCode.Return);
		foreach (string b in new[] { "ButtonContinue", "ButtonPurchase", "ButtonFacebook" }) Click(b);
		Assert.DoesNotContain(Scene.Since(m), l => l.Contains("State::Begin") || l.StartsWith("Text Message"));
		Assert.True(Idle && !FB.IsLoggedIn);
		Key(KeyCode.Escape);
		Click("ButtonContinue");
		Assert.Contains("PostGameAdState::Begin", Scene.Since(m));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void IdleSendsTheSessionEventWhereAnalyticsIsSupported(bool supported) {
		Play(supported ? "analytics" : "none");
		Die(3000);
		Assert.True(Idle);
		// The session event carries the score and counters of one game with no chains.
		Assert.Equal(supported, L.Contains("Analytics event: Game Session End {score_int: 3000, longestChain: 0, chains: 0, gamesPlayed: 1}"));
	}

	[Fact]
	public void HighscoreListKeepsBestsSortsTrimsAndReplaces() {
		// Capacity 3. A20 takes the place of A10, A5 is ignored as lower, C40 is added, and D1 is
		// trimmed as fourth. Replacing by id b puts E2 in B's place and sorts it last, and looking
		// up b then gives the shared Empty entry.
		var list = new HighscoreList(3, new[] { new HighscoreEntry(10, "A", "a"), new HighscoreEntry(30, "B", "b") });
		list.Add(new HighscoreEntry(20, "A", "a"));
		list.Add(new HighscoreEntry(5, "A", "a"));
		list.Add(new HighscoreEntry(40, "C", "c"));
		list.Add(new HighscoreEntry(1, "D", "d"));
		Assert.Equal("C40 B30 A20", string.Join(" ", list.ToArray().Select(e => e.name + e.score)));
		list.Replace("b", new HighscoreEntry(2, "E", "e"));
		Assert.Equal("C40 A20 E2", string.Join(" ", list.ToArray().Select(e => e.name + e.score)));
		Assert.Same(HighscoreEntry.Empty, list.GetEntryFromID("b"));
	}
}
