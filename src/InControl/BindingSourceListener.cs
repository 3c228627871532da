namespace InControl
{
	// BindingSourceListeners recieve events from Unity's device event system about
	// when buttons and controls have been pressed during polling.
	public interface BindingSourceListener
	{
		void Reset();
		/// <summary>
		/// Called while polling, with options and a device, and returns the binding for detected
		/// input.
		/// </summary>
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
