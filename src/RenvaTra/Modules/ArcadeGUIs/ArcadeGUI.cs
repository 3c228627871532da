using System.Collections;
using RenvaTra.Globalization;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.ArcadeGUIs
{
	/// <summary>
	/// The menu's module and language pod: at load complete it preloads and updates the
	/// ArcadeGUIRoot's children with itself, then boots the root.
	/// </summary>
	public class ArcadeGUI : ApplicationModule, ILanguagePod
	{
		public Globalizer.Language language;
		public StringDatabase stringDatabase;

		public override void OnValidation(OperationResultHandler pHandler)
		{
			base.OnValidation(pHandler);
			AssertTrue(sceneRoots.Count > 0 && sceneRoots[0] is ArcadeGUIRoot, "ArcadeGUIRoot scene root");
			if (AssertNotNull(stringDatabase, "string database"))
				stringDatabase.Validate(pHandler);
		}

		public override void OnLoadComplete()
		{
			base.OnLoadComplete();
			ArcadeGUIRoot root = sceneRoots[0] as ArcadeGUIRoot;
			foreach (IEnumerable preload in root.PreloadAllChildren(this))
				foreach (object step in preload) { }
			root.UpdateAllChildren(this);
			root.Boot();
		}

		public Globalizer.Language GetLanguage()
		{
			return language;
		}

		public StringDatabase GetStringDatabase()
		{
			return stringDatabase;
		}
	}
}
