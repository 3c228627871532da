using System.Collections.Generic;
using RenvaTra.Applications;
using RenvaTra.ProgrammableResource;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// A part of the application kept by the ApplicationRoot: an asset that drives its scene roots.
	/// </summary>
	public abstract class ApplicationModule : PRScriptableObject
	{
		public List<SceneRoot> sceneRoots = new List<SceneRoot>();
		public PRDatabase database;

		public override void OnValidation(OperationResultHandler pHandler)
		{
			AssertTrue(sceneRoots.Count > 0, "scene roots");
			for (int i = 0; i < sceneRoots.Count; i++)
				AssertNotNull(sceneRoots[i], string.Format("scene root {0}", i));
			if (database != null)
				database.Validate(pHandler);
		}

		/// <summary>
		/// Called once every module of the application has been validated.
		/// </summary>
		public virtual void OnLoadComplete()
		{
		}
	}
}
