/*
 * Lets post-game states show or hide the four post-game buttons and react through overridable
 * handlers, which do nothing by default. Showing a button activates it and attaches this state's
 * handler; hiding it deactivates it and detaches the handler.
 */
namespace RenvaTra.Modules.KungFurys.States
{
	/// <summary>
	/// Shows or hides the post-game buttons; a shown button calls this state's handler when pressed.
	/// </summary>
	public abstract class PostGameStateBase : KungFuryState
	{
		/// <summary>
		/// Read through scene on each use, so it is only valid once scene is set.
		/// </summary>
		PostGameView view { get { return scene.hud.postGameView; } }

		public void ShowContinueButton (bool show) { ShowButton (view.continueButton, show, OnContinueButtonPressed); }
		public void ShowPurchaseButton (bool show) { ShowButton (view.purchaseButton, show, OnPurchaseButtonPressed); }
		public void ShowRestorePurchaseButton (bool show) { ShowButton (view.restorePurchaseButton, show, OnRestorePurchaseButtonPressed); }
		public void ShowFacebookButton (bool show) { ShowButton (view.facebookButton, show, OnFacebookButtonPressed); }

		void ShowButton (RedirectedInputButton button, bool show, OnRedirectInputButtonPressedDelegate listener) {
			button.gameObject.SetActive (show);
			button.RemoveListener (listener);
			if (show) button.AddListener (listener);
		}

		/// <summary>
		/// Drops every listener on all four buttons, including ones added by other states, unlike
		/// ShowButton, which detaches only this state's handler.
		/// </summary>
		public void RemoveAllButtonListeners () {
			view.continueButton.ClearListeners ();
			view.purchaseButton.ClearListeners ();
			view.restorePurchaseButton.ClearListeners ();
			view.facebookButton.ClearListeners ();
		}

		protected virtual void OnContinueButtonPressed (RedirectedInputButton button) {}
		protected virtual void OnPurchaseButtonPressed (RedirectedInputButton button) {}
		protected virtual void OnRestorePurchaseButtonPressed (RedirectedInputButton button) {}
		protected virtual void OnFacebookButtonPressed (RedirectedInputButton button) {}
	}
}
