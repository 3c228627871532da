/*
 * Wraps Unibiller. Load stores one success callback and one fail callback, subscribes once to
 * readiness and initialises. The ready event runs the fail callback on a critical error and the
 * success callback otherwise, clearing both first so each fires at most once. A second Load before
 * readiness replaces the first pair.
 */
using System;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Loads the store once and reports the outcome to the callbacks of the latest Load.
	/// </summary>
	public static class UnibillUtility
	{
		public const string NO_ADS_ID = "se.renvatra.kungfurygame.noads.test";

		private static Action onSuccess;
		private static Action onFail;

		public static bool NoAdsBought {
			get { return Unibiller.Initialised && Unibiller.GetPurchaseCount (NO_ADS_ID) > 0; }
		}

		public static void Load (Action onSuccess, Action onFail) {
			UnibillUtility.onSuccess = onSuccess;
			UnibillUtility.onFail = onFail;
			Unibiller.onBillerReady -= OnBillerReady;
			Unibiller.onBillerReady += OnBillerReady;
			Unibiller.Initialise ();
		}

		public static void ClearCallbacks () {
			onSuccess = null;
			onFail = null;
		}

		static void OnBillerReady (UnibillState state) {
			Action callback = state == UnibillState.CRITICAL_ERROR ? onFail : onSuccess;
			ClearCallbacks ();
			if (callback != null) callback ();
		}
	}
}
