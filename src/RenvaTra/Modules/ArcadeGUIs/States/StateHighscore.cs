/*
 * Highscore menu state: once the animator reaches its tag it fetches ViewHighscore, shows it and
 * then enables its buttons; End hides it and disables them, unless it was never fetched.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateHighscore : ArcadeGUIState {
		ViewHighscore view;

		public StateHighscore() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.HIGHSCORE; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewHighscore>("ViewHighscore");
			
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
