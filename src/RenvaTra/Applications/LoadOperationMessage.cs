/*
 * Messages for load operations; the only member requests preloading a state.
 */
namespace RenvaTra.Applications
{
	public enum LoadOperationMessage
	{
		DO_PRELOAD_STATE
	}
}
