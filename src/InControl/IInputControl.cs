/*
 * Button-like control state: whether it is pressed, was pressed, was released, or has changed.
 */
namespace InControl
{
	public interface IInputControl
	{
		bool IsPressed { get; }
		bool WasPressed { get;}
		bool WasReleased { get; }
		bool HasChanged { get; }
	}
}
