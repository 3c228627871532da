/*
 * Kinds of binding source: none, or a device, key or mouse binding.
 */
namespace InControl
{
	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource
	}
}
