/*
 * Holder of a settable and readable signal object.
 */
namespace RenvaTra.Signals
{
    public interface ISignalOwner
    {
        SignalObject	internalSignal { set; get; }
    }
}
