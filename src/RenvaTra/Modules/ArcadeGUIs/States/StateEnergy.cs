/*
 * Energy menu state: once the animator reaches the energy tag it fetches ViewEnergy, shows it and
 * then enables its buttons; End hides it and disables them, unless it never appeared.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateEnergy : ArcadeGUIState {
		ViewEnergy view;

		public StateEnergy() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.ENERGY; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewEnergy>("ViewEnergy");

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
