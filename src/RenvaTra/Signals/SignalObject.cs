namespace RenvaTra.Signals
{
	/// <summary>
	/// The signal an ISignalOwner holds.
	/// </summary>
	public class SignalObject
	{
	}
}
