/*
 * Something preloadable with a typed parameter, returning its work as an enumerable.
 */
using System.Collections;
namespace RenvaTra
{
	public interface IPreloadable<TParam>
	{
		IEnumerable Preload(TParam param);
	}
}
