using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// A list of assets looked up by name. Validating it validates each resource that can be.
	/// </summary>
	public class PRDatabase : PRScriptableObject
	{
		public List<UnityEngine.Object> resources = new List<UnityEngine.Object>();

		public override void OnValidation(OperationResultHandler pHandler)
		{
			for (int i = 0; i < resources.Count; i++) {
				if (!AssertNotNull(resources[i], string.Format("resource {0}", i)))
					continue;
				IProgrammableValidatable validatable = resources[i] as IProgrammableValidatable;
				if (validatable != null)
					validatable.Validate(pHandler);
			}
		}

		/// <summary>
		/// The first resource of type T named id, or null.
		/// </summary>
		public T GetFirstAttribute<T>(string id) where T : UnityEngine.Object
		{
			foreach (UnityEngine.Object resource in resources) {
				T result = resource as T;
				if (result != null && result.name == id)
					return result;
			}
			return null;
		}
	}
}
