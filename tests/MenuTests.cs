/*
 * Loads the menu scene, advances engine frames and checks the lines the engine logs, such as
 * animator triggers and button enable or disable lines, and the texts of the GUI. InOrder compares
 * only the lines after a mark from Scene.Mark, and each expected line must come after the one
 * matched before it. Text reads a label by its GameObject's name under the ArcadeGUIRoot. The last
 * test builds a ViewHome by hand, without a scene, and collects what its Validate reports.
 */
using System.Collections.Generic;
using System.Linq;
using RenvaTra.Applications;
using RenvaTra.Globalization;
using RenvaTra.Modules.ArcadeGUIs;
using RenvaTra.Modules.ArcadeGUIs.Views;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 4: the menu scene, driven by clicking its buttons.
public class MenuTests
{
	/// <summary>
	/// The six buttons of the home view: the boot and screen tests expect an enabled or disabled
	/// line for each, and the hand-built ViewHome gets all but one of them.
	/// </summary>
	static readonly string[] Home = { "ButtonEnergy", "ButtonGetGold", "ButtonHelpers", "ButtonHighscore", "ButtonUpgradeIncome", "ButtonWeapons" };

	/// <summary>
	/// Passing true includes inactive children, so labels of views that are not shown are found
	/// too; First throws when no label has that name.
	/// </summary>
	static string Text(string go) => Scene.Find<ArcadeGUIRoot>().GetComponentsInChildren<Text>(true).First(t => t.name == go).text;

	// Each expected line appears after the one before it.
	static void InOrder(int mark, params string[] expected)
	{
		// The log from the mark onward; an earlier mark gives a longer window.
		var got = Scene.Since(mark).ToList();
		int at = -1;
		foreach (var e in expected)
		{
			// The search starts just past the last match, so each expected line must come strictly
			// later. FindIndex gives -1 when nothing is found, which fails the check. Example: got
			// = [y, x, y] and expected x, y gives x at 1, then y found from 2 at 2.
			int i = got.FindIndex(at + 1, l => l == e);
			Assert.True(i > at, "missing or out of order: " + e);
			at = i;
		}
	}

	[Fact]
	public void Load_ShowsTextsInTheModulesLanguage()
	{
		Scene.Load("menu");
		EngineLoop.Frames(20);
		Assert.Equal("Get gold", Text("ButtonGetGold"));
		// The ArcadeGUI dependency must resolve before its language is changed; OnLoadComplete
		// then applies the Swedish texts to the labels already on screen.
		Assert.True(Scene.Find<ApplicationRoot>().TryGetDependency(out ArcadeGUI gui));
		gui.language = Globalizer.Language.Swedish;
		gui.OnLoadComplete();
		Assert.Equal("Skaffa guld", Text("ButtonGetGold"));
		Assert.Equal("Hem", Text("ButtonHomeWeapons"));
	}

	[Fact]
	public void Boot_GoesHome_ThenShowsHomeView_ThenEnablesItsButtons()
	{
		Scene.Load("menu");
		// Scene.Load has run one frame by now, and no home button is enabled yet.
		Assert.All(Home, b => Assert.DoesNotContain("Button " + b + ": enabled", EngineLoop.lines));
		EngineLoop.Frames(20);
		// Mark 0 checks the whole log since the reset in Scene.Load.
		InOrder(0, new[] { "Animator ArcadeGUIRoot: #home", "Animator ViewHome: #show" }.Concat(Home.Select(b => "Button " + b + ": enabled")).ToArray());
		Scene.NoErrors();
	}

	[Theory]
	[InlineData("ButtonEnergy", "#energy", "ViewEnergy", "ButtonHomeEnergy")]
	[InlineData("ButtonGetGold", "#getGold", "ViewGetGold", "ButtonHomeGetGold")]
	[InlineData("ButtonHelpers", "#helpers", "ViewHelpers", "ButtonHomeHelpers")]
	[InlineData("ButtonHighscore", "#highscore", "ViewHighscore", "ButtonHomeHighscore")]
	[InlineData("ButtonUpgradeIncome", "#upgradeIncome", "ViewUpgradeIncome", "ButtonHomeUpgradeIncome")]
	[InlineData("ButtonWeapons", "#weapons", "ViewWeapons", "ButtonHomeWeapons")]
	public void ScreenButton_ThenHome_SwapViewsAndButtons(string button, string tag, string view, string home)
	{
		Scene.Load("menu");
		EngineLoop.Frames(20);
		int m = Scene.Mark();
		EngineLoop.Click(button);
		EngineLoop.Frames(20);
		InOrder(m, "Animator ViewHome: #hide", "Animator ArcadeGUIRoot: " + tag, "Animator " + view + ": #show", "Button " + home + ": enabled");
		// Kept apart from the check above, because the disable line is ordered only after the
		// hide, not against the root's trigger or the new view.
		InOrder(m, "Animator ViewHome: #hide", "Button " + button + ": disabled");
		// Every home button is disabled, not only the one that was clicked.
		Assert.All(Home, b => Assert.Contains("Button " + b + ": disabled", Scene.Since(m)));
		m = Scene.Mark();
		EngineLoop.Click(home);
		EngineLoop.Frames(20);
		InOrder(m, "Animator " + view + ": #hide", "Animator ArcadeGUIRoot: #home", "Animator ViewHome: #show", "Button " + button + ": enabled");
		InOrder(m, "Animator " + view + ": #hide", "Button " + home + ": disabled");
		Scene.NoErrors();
	}

	[Fact]
	public void SecondButton_BeforeTheFirstScreenOpens_OpensOnlyTheSecond()
	{
		Scene.Load("menu");
		EngineLoop.Frames(20);
		int m = Scene.Mark();
		EngineLoop.Click("ButtonEnergy");
		// Three frames is not yet enough for the energy screen to open before the second click.
		EngineLoop.Frames(3);
		EngineLoop.Click("ButtonWeapons");
		EngineLoop.Frames(60);
		InOrder(m, "Animator ArcadeGUIRoot: #energy", "Animator ArcadeGUIRoot: #weapons", "Animator ViewWeapons: #show", "Button ButtonHomeWeapons: enabled");
		Assert.DoesNotContain("Animator ViewEnergy: #show", Scene.Since(m));
		Scene.NoErrors();
	}

	[Fact]
	public void ViewHome_ReportsAMissingButtonPath()
	{
		// Only the engine is reset, since this test loads no scene; the hierarchy is Home, then
		// Panel, then the buttons.
		EngineLoop.Reset();
		var go = new GameObject("Home");
		go.AddComponent<RenvaTra.AnimatorStateMachines.AnimatorStateMachine>();
		var panel = new GameObject("Panel");
		panel.transform.SetParent(go.transform);
		foreach (var b in Home.Where(b => b != "ButtonHighscore"))
		{
			var g = new GameObject(b);
			g.transform.SetParent(panel.transform);
			g.AddComponent<Button>();
		}
		var view = go.AddComponent<ViewHome>();
		var got = new List<string>();
		view.Validate(r => got.Add(r.message));
		Assert.Equal(new[] { "Button at \"*/ButtonHighscore\" is missing" }, got);
	}
}
