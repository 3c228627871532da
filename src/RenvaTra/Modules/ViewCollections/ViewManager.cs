using RenvaTra.Applications;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.ViewCollections
{
	/// <summary>
	/// A scene root whose screens are the Views below it.
	/// </summary>
	public abstract class ViewManager : SceneRoot
	{
		protected override void OnValidateSceneRoot(OperationResultHandler pHandler)
		{
		}

		/// <summary>
		/// The View below this one (inactive ones too) of type T named name, or null.
		/// </summary>
		public T GetView<T>(string name) where T : View
		{
			foreach (T view in GetComponentsInChildren<T>(true))
				if (view.name == name)
					return view;
			return null;
		}
	}
}
