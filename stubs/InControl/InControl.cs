// Stand-in for the InControl input library: the types src/InControl names, and a key-bound control read from UnityEngine.Input.
using System.Linq;
using UnityEngine;

namespace InControl
{
	public class InputDevice {}
	public class BindingSource {}
	public class BindingListenOptions {}

	// A control pressed by any of its keys.
	public class InputControl : IInputControl
	{
		KeyCode[] keys;

		public InputControl(params KeyCode[] keys) { this.keys = keys; }

		public bool IsPressed { get { return keys.Any(Input.GetKey); } }
		public bool WasPressed { get { return keys.Any(Input.GetKeyDown); } }
		public bool WasReleased { get { return keys.Any(Input.GetKeyUp); } }
		public bool HasChanged { get { return WasPressed || WasReleased; } }
	}
}
