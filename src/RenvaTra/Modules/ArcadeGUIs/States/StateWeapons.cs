/*
 * Weapons menu state: once the animator reaches its tag it fetches ViewWeapons, shows it and then
 * enables its buttons; End hides it and disables them, unless it never appeared.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateWeapons : ArcadeGUIState {
		ViewWeapons view;

		public StateWeapons() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.WEAPONS; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewWeapons>("ViewWeapons");
			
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
