/*
 * Something that can be updated with a value of the parameter type.
 */
namespace RenvaTra
{
	public interface IUpdatable<TParam>
	{
		void UpdateWith (TParam param);
	}
}
