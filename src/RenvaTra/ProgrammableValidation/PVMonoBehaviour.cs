using System.Collections.Generic;
using UnityEngine;
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableValidation
{
	/// <summary>
	/// A MonoBehaviour that validates itself in Awake: OnValidation gathers its elements and asserts
	/// its settings, and every fault is reported to the handler given to Validate.
	/// </summary>
	public abstract class PVMonoBehaviour : MonoBehaviour, IProgrammableValidatable
	{
		OperationResultHandler resultHandler;

		protected virtual void Awake()
		{
			Validate(PVAssert.LogError);
		}

		public void Validate(OperationResultHandler pHandler)
		{
			resultHandler = pHandler;
			OnValidation(pHandler);
		}

		protected abstract void OnValidation(OperationResultHandler pHandler);

		/// <summary>
		/// T on this object, else the first below it.
		/// </summary>
		protected T GetElement<T>() where T : Component
		{
			T element = GetComponent<T>();
			if (element == null)
				element = GetComponentInChildren<T>();
			AssertNotNull(element, typeof(T).Name);
			return element;
		}

		/// <summary>
		/// T on the child at a path of object names below this one, e.g. "Panel/ButtonOk";
		/// "*" matches any one child.
		/// </summary>
		protected T GetElement<T>(string path) where T : Component
		{
			List<Transform> level = new List<Transform> { transform };
			foreach (string part in path.Split('/')) {
				List<Transform> next = new List<Transform>();
				foreach (Transform parent in level)
					for (int i = 0; i < parent.childCount; i++)
						if (part == "*" || parent.GetChild(i).name == part)
							next.Add(parent.GetChild(i));
				level = next;
			}
			foreach (Transform t in level) {
				T element = t.GetComponent<T>();
				if (element != null)
					return element;
			}
			AssertNotNull<T>(null, string.Format("{0} at \"{1}\"", typeof(T).Name, path));
			return null;
		}

		protected bool AssertNotNull<T>(T value, string name)
		{
			return PVAssert.NotNull(value, name, this, resultHandler);
		}

		protected bool AssertTrue(bool condition, string name)
		{
			return PVAssert.True(condition, name, this, resultHandler);
		}
	}
}
