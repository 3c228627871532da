namespace InControl
{
	// This interface determines whether a device control or control combination can
	// be considered in a human-sense (or some other arbitrary sense) to be "pressed".
	public interface InputControlSource
	{
		/// <summary>
		/// GetValue gives the analog reading, and GetState gives the pressed-or-not decision.
		/// </summary>
		float GetValue( InputDevice inputDevice );
		bool  GetState( InputDevice inputDevice );
	}
}
