using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// An asset that validates itself on Validate, with the same asserts as PVMonoBehaviour.
	/// </summary>
	public abstract class PRScriptableObject : ScriptableObject, IProgrammableValidatable
	{
		OperationResultHandler resultHandler;

		public void Validate(OperationResultHandler pHandler)
		{
			resultHandler = pHandler;
			OnValidation(pHandler);
		}

		public abstract void OnValidation(OperationResultHandler pHandler);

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
