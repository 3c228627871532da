// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is shown; it prints that one would and finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string zoneId = null) { return true; }

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			EngineLoop.Print("Ad would show" + (zoneId != null ? " (" + zoneId + ")" : ""));
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
