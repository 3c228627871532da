using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Applications
{
	/// <summary>
	/// The top object of a module's part of a scene.
	/// </summary>
	public abstract class SceneRoot : PVMonoBehaviour
	{
		protected override void OnValidation(OperationResultHandler pHandler)
		{
			OnValidateSceneRoot(pHandler);
		}

		protected abstract void OnValidateSceneRoot(OperationResultHandler pHandler);
		protected abstract void OnDisposeSceneRoot();
	}
}
