using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes a click of the Button on its object on to its listeners, with itself as the argument.
/// </summary>
[RequireComponent (typeof (Button))]
public class RedirectedInputButton : MonoBehaviour
{
	private OnRedirectInputButtonPressedDelegate onPressed;
	private bool hooked;

	public void AddListener (OnRedirectInputButtonPressedDelegate listener) {
		// Hooked on first use, so a button that starts inactive still forwards its clicks.
		if (!hooked) {
			hooked = true;
			GetComponent<Button> ().onClick.AddListener (delegate() { if (onPressed != null) onPressed (this); });
		}
		onPressed -= listener;
		onPressed += listener;
	}

	public void RemoveListener (OnRedirectInputButtonPressedDelegate listener) {
		onPressed -= listener;
	}

	public void ClearListeners () {
		onPressed = null;
	}
}
