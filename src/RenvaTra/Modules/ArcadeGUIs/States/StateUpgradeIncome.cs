/*
 * Upgrade-income menu state: once the animator reaches its tag it fetches ViewUpgradeIncome, shows
 * it and then enables its buttons; End hides it and disables them, unless the view was never
 * fetched.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateUpgradeIncome : ArcadeGUIState {
		ViewUpgradeIncome view;

		public StateUpgradeIncome() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.UPGRADE_INCOME; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewUpgradeIncome>("ViewUpgradeIncome");
			
			view.TransitionToShow(delegate() {
				view.EnableButtons();
			});
		}

		public override void End() {
			base.End();
			if (view == null) return;
			view.TransitionToHide(delegate() {
				view.DissableButtons();
			});
		}
	}
}
