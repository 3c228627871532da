/*
 * Helpers menu state: once the animator reaches its tag it fetches ViewHelpers, shows it and then
 * enables its buttons; End hides it and disables them, unless it never appeared.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateHelpers : ArcadeGUIState {
		ViewHelpers view;

		public StateHelpers() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.HELPERS; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewHelpers>("ViewHelpers");
			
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
