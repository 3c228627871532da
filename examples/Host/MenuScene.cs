/*
 * Builds the menu scene in code. One ArcadeGUI module, holding a two-language string database made
 * from the table below, is added to the application root. An animated ArcadeGUIRoot, registered as
 * the module's scene root, gets a title, a home view whose panel has six buttons leading to the
 * other views, and six views with a button back home. Every label and button carries a
 * GlobalizedText key; ArcadeGUI fills these in at load complete through the root's children.
 */
using UnityEngine;
using UnityEngine.UI;
using RenvaTra.AnimatorStateMachines;
using RenvaTra.Applications;
using RenvaTra.Globalization;
using RenvaTra.Modules.ArcadeGUIs;
using RenvaTra.Modules.ArcadeGUIs.Views;

/// <summary>
/// What the menu scene and its assets hold: the application root with the ArcadeGUI module, the
/// ArcadeGUIRoot with its views, buttons wired as in the inspector, texts and their strings.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Each row is key, English, Swedish. The order must match Globalizer.Language, because
	/// StringDatabase validation requires one text per enum value and GetString indexes by
	/// (int)language.
	/// </summary>
	static readonly string[][] strings = {
		new[] { "title", "Arcade", "Arkad" },
		new[] { "home", "Home", "Hem" },
		new[] { "energy", "Energy", "Energi" },
		new[] { "get_gold", "Get gold", "Skaffa guld" },
		new[] { "helpers", "Helpers", "Hjälpare" },
		new[] { "highscore", "Highscore", "Topplista" },
		new[] { "upgrade_income", "Upgrade income", "Uppgradera inkomst" },
		new[] { "weapons", "Weapons", "Vapen" },
	};

	public static void Build()
	{
		ApplicationRoot app = new GameObject("ApplicationRoot").AddComponent<ApplicationRoot>();
		ArcadeGUI gui = ScriptableObject.CreateInstance<ArcadeGUI>();
		gui.name = "ArcadeGUI";
		// English is index 0, so "title" reads "Arcade".
		gui.language = Globalizer.Language.English;
		gui.stringDatabase = ScriptableObject.CreateInstance<StringDatabase>();
		gui.stringDatabase.name = "MenuStrings";
		foreach (string[] s in strings)
			gui.stringDatabase.entries.Add(new StringDatabase.Entry { key = s[0], texts = new[] { s[1], s[2] } });
		app.modules.Add(gui);

		GameObject rootObject = Animated("ArcadeGUIRoot", null);
		ArcadeGUIRoot root = rootObject.AddComponent<ArcadeGUIRoot>();
		// ArcadeGUI validation requires its first scene root to be an ArcadeGUIRoot, and
		// OnLoadComplete casts it.
		gui.sceneRoots.Add(root);
		Label("Title", rootObject.transform, "title");

		// Returns the view's transform, so the panel and buttons sit inside it.
		Transform home = View<ViewHome>(root, "home");
		// The panel is a plain holder with no Animator or Text.
		Transform panel = new GameObject("Panel").transform;
		panel.SetParent(home);
		// Each listener is a method on the root, bound directly; the home view's buttons and the
		// views' home buttons all go through the same root.
		AddButton(panel, "ButtonEnergy", "energy", root.OnButtonEnergy);
		AddButton(panel, "ButtonGetGold", "get_gold", root.OnButtonGetGold);
		AddButton(panel, "ButtonHelpers", "helpers", root.OnButtonHelpers);
		AddButton(panel, "ButtonHighscore", "highscore", root.OnButtonHighscore);
		AddButton(panel, "ButtonUpgradeIncome", "upgrade_income", root.OnButtonUpgradeIncome);
		AddButton(panel, "ButtonWeapons", "weapons", root.OnButtonWeapons);

		// Every secondary view gets one button back, labelled "home" and wired to OnButtonHome.
		AddButton(View<ViewEnergy>(root, "energy"), "ButtonHomeEnergy", "home", root.OnButtonHome);
		AddButton(View<ViewGetGold>(root, "get_gold"), "ButtonHomeGetGold", "home", root.OnButtonHome);
		AddButton(View<ViewHelpers>(root, "helpers"), "ButtonHomeHelpers", "home", root.OnButtonHome);
		AddButton(View<ViewHighscore>(root, "highscore"), "ButtonHomeHighscore", "home", root.OnButtonHome);
		AddButton(View<ViewUpgradeIncome>(root, "upgrade_income"), "ButtonHomeUpgradeIncome", "home", root.OnButtonHome);
		AddButton(View<ViewWeapons>(root, "weapons"), "ButtonHomeWeapons", "home", root.OnButtonHome);
	}

	/// <summary>
	/// With a null parent the object stays at the scene's top level.
	/// </summary>
	static GameObject Animated(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		go.AddComponent<Animator>();
		go.AddComponent<AnimatorStateMachine>();
		return go;
	}

	// A view with its title; ArcadeGUIView renames it to its type name when validated.
	static Transform View<T>(ArcadeGUIRoot root, string titleKey) where T : ArcadeGUIView
	{
		// Named after the view type, e.g. "ViewHome".
		GameObject go = Animated(typeof(T).Name, root.transform);
		go.AddComponent<T>();
		Label("Title", go.transform, titleKey);
		return go.transform;
	}

	static void Label(string name, Transform parent, string key)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.AddComponent<Text>();
		// A key absent from the database shows the key itself.
		go.AddComponent<GlobalizedText>().key = key;
	}

	static void AddButton(Transform parent, string name, string key, UnityEngine.Events.UnityAction onClick)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		button.enabled = false; // a view enables its buttons once shown
		// The label sits on the button's own object; GlobalizedText requires the Text.
		go.AddComponent<Text>();
		go.AddComponent<GlobalizedText>().key = key;
	}
}
