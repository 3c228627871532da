namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// The platform services of the build; set by the build target (here, the example's command line).
	/// </summary>
	public static class PlatformSupport
	{
		public static bool FacebookSupported;
		public static bool SteamSupported;
		public static bool UnibillSupported;
		public static bool UnityAnalyticsSupported;
	}
}
