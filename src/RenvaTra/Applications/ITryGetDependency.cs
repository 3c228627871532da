
/*
 * Looks up a dependency by type, returning a bool alongside the dependency in the out parameter.
 */
namespace RenvaTra.Applications
{
	public interface ITryGetDependency
	{
		bool TryGetDependency<TDependency>(out TDependency dependency);
	}

}
