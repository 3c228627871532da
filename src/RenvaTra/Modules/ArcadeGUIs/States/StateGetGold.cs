/*
 * Get-gold menu state: once the animator reaches its tag it fetches ViewGetGold, shows it and then
 * enables its buttons; End hides it and disables them, unless it never appeared.
 */
using RenvaTra.Modules.ArcadeGUIs.Views;

namespace RenvaTra.Modules.ArcadeGUIs.States {
	public class StateGetGold : ArcadeGUIState {
		ViewGetGold view;

		public StateGetGold() {

		}

		protected override string ScreenTag {
			get { return ArcadeGUIRoot.GET_GOLD; }
		}

		protected override void OnTransitionIn() {
			view = scene.GetView<ViewGetGold>("ViewGetGold");
			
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
