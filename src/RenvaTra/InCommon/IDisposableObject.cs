/*
 * An object that can be disposed and reports whether it has been disposed.
 */
namespace RenvaTra.InCommon
{
    public interface IDisposableObject
    {
        void Dispose();
        bool isDisposed { get;}
    }
}
