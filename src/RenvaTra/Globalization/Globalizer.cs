/*
 * Lists the languages, in the order texts are stored.
 */
namespace RenvaTra.Globalization
{
	public static class Globalizer
	{
		public enum Language
		{
			English,
			Swedish
		}
	}
}
