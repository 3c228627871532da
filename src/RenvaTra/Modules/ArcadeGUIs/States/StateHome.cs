/*
 * Home menu state: once the animator reaches the home tag it fetches ViewHome, shows it and then
 * enables its buttons; End hides it and disables them, unless it never appeared.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateHome : ArcadeGUIState {
		ViewHome view;

		public StateHome() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.HOME; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewHome>("ViewHome");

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
