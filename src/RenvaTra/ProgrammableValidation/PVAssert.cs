using UnityEngine;
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableValidation
{
	/// <summary>
	/// The asserts shared by PVMonoBehaviour and PRScriptableObject. A failure goes to the handler
	/// kept by Validate, or to Debug.LogError when there is none.
	/// </summary>
	internal static class PVAssert
	{
		public static void LogError(OperationResultMessage message)
		{
			Debug.LogError(message.ToString());
		}

		public static bool Report(bool ok, object source, string message, OperationResultHandler handler)
		{
			if (!ok)
				(handler ?? LogError)(new OperationResultMessage { source = source, message = message });
			return ok;
		}

		public static bool NotNull(object value, string name, object source, OperationResultHandler handler)
		{
			// A destroyed Unity object counts as null.
			bool ok = value is Object o ? o != null : value != null;
			return Report(ok, source, name + " is missing", handler);
		}

		public static bool True(bool condition, string name, object source, OperationResultHandler handler)
		{
			return Report(condition, source, name + " is invalid", handler);
		}
	}
}
