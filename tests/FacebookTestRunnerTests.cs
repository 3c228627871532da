/*
 * Drives the fbtest scene's OnGUI through the GUI stub. A click names a button by its text, typing
 * fills the field drawn after a given label, and frames are stepped so that each click is answered
 * and the screen redrawn. The assertions read the last drawn 'GUI: ' line, whose controls appear
 * joined by ' | ', and the printed log lines.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

// The fbtest scene, clicked and typed as its OnGUI draws it.
public class FacebookTestRunnerTests
{
	static List<string> L => EngineLoop.lines;
	/// <summary>
	/// The newest drawn screen; a disabled button shows ' (off)' after its bracketed text.
	/// </summary>
	static string Gui => L.Last(l => l.StartsWith("GUI: "));
	static void Click(string label) { EngineLoop.Click(label); EngineLoop.Frames(2); } // answered, then redrawn

	/// <summary>
	/// Null arguments keep the current FB user. Init is clicked only once, because after its first
	/// click it draws disabled, and the stub then logs the click instead of answering it.
	/// </summary>
	static void LoggedIn(string id = null, string name = null) {
		FB.LocalUserId = id ?? FB.LocalUserId;
		FB.LocalUserName = name ?? FB.LocalUserName;
		if (!FB.IsInitialized) Click("Init");
		Click("Login");
	}

	[Fact]
	public void InitDisablesItselfThenLoginLogsPermissionsAndLogoutEnds() {
		Scene.Load("fbtest");
		Assert.Contains("[Init] | [Login] (off)", Gui);
		Click("Init");
		Assert.Contains("[Init] (off) | [Login]", Gui);
		Click("Login");
		Assert.Contains(L, l => l.StartsWith("user permissions:") && l.Contains("{\"permission\":\"publish_actions\",\"status\":\"granted\"}"));
		Assert.Contains("[Init] (off) | [Logout] | To Id", Gui);
		Click("Logout");
		Assert.EndsWith("[Init] (off) | [Login]", Gui);
		Scene.NoErrors();
	}

	[Fact]
	public void FeedSharesTheEditedFieldsAndInvitesGoToTheDialogOrEachTestUser() {
		Scene.Load("fbtest");
		LoggedIn();
		EngineLoop.Type("Link Name (optional): ", "Sample Link");
		EngineLoop.Type("To Id (optional): ", "42");
		Click("Feed");
		Assert.Contains("Facebook feed would share to '42': Sample Link | This is a caption ... | This is a description ... | http://www.studio.example", L);
		Click("Invite");
		Click("Invite: tester@studio.example (100000000000001)");
		Click("Invite: dev@studio.example (100000000000002)");
		// Each request line's target is the text between ' to ' and the next ': ', so the dialog
		// request gives '(friends chosen in the dialog)' and each test user request gives the
		// user's id.
		Assert.Equal(new[] { "(friends chosen in the dialog)", "100000000000001", "100000000000002" },
			L.Where(l => l.StartsWith("Facebook request")).Select(l => l.Split(" to ")[1].Split(": ")[0]));
		Assert.Equal(3, L.Count(l => l.StartsWith("result: {\"request\"")));
	}

	[Fact]
	public void LogAppEventOpensTheInsightsAddress() {
		Scene.Load("fbtest");
		LoggedIn();
		Click("Log AppEvent");
		Assert.Contains("OpenURL https://www.facebook.com/insights/" + FB.AppId + "?section=AppEvents", L);
	}

	[Fact]
	public void SavedScoresLoadHighestFirstWithFirstNames() {
		Scene.Load("fbtest");
		foreach (var (id, name, score) in new[] { ("1", "Ann Lee", "50"), ("2", "Bob de Wit", "120") }) {
			LoggedIn(id, name);
			EngineLoop.Type("new score", score);
			Click("Save score");
			Click("Logout");
		}
		LoggedIn();
		Click("Load Leaderboard");
		// Two users saved 50 and 120; the board lists the higher score first and shows only first
		// names, so 'Bob de Wit' appears as Bob.
		Assert.EndsWith("[Save score] | 1. Bob\n - 120p | 2. Ann\n - 50p", Gui);
		Scene.NoErrors();
	}

	[Fact]
	public void AnErrorFromTheServiceIsLogged() {
		Scene.Load("fbtest");
		LoggedIn();
		EngineLoop.Type("new score", "abc");
		Click("Save score");
		Assert.Contains(L, l => l.StartsWith("OnSaveScoreResult Error: (#100) score must be an integer"));
		FB.AppId = ""; // a leaderboard request that the service refuses
		Click("Load Leaderboard");
		Assert.Contains(L, l => l.StartsWith("OnScoresCallback: Unsupported request"));
		Scene.NoErrors();
	}
}
