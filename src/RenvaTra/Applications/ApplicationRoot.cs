using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Holds the application's modules. At Start, after every object's Awake, it validates each
	/// module and then tells each that loading is complete. Its object comes first in a scene.
	/// </summary>
	public class ApplicationRoot : MonoBehaviour, ITryGetDependency
	{
		public List<ApplicationModule> modules = new List<ApplicationModule>();

		void Start()
		{
			foreach (ApplicationModule module in modules)
				module.Validate(PVAssert.LogError);
			foreach (ApplicationModule module in modules)
				module.OnLoadComplete();
		}

		/// <summary>
		/// The first module that is a TDependency.
		/// </summary>
		public bool TryGetDependency<TDependency>(out TDependency dependency)
		{
			foreach (ApplicationModule module in modules) {
				if (module is TDependency) {
					dependency = (TDependency)(object)module;
					return true;
				}
			}
			dependency = default(TDependency);
			return false;
		}
	}
}
