/*
 * Base view for the arcade menu screens. Validation caches every child Button, inactive ones
 * included, for the group enable and disable calls, and renames the object after its concrete
 * type, the same strings the states pass to GetView.
 */
using UnityEngine.UI;
using RenvaTra.InCommon;
using RenvaTra.Modules.ViewCollections;

namespace RenvaTra.Modules.ArcadeGUIs.Views {
	public class ArcadeGUIView : View {
		protected Button[] buttons;

		public ArcadeGUIView() {

		}

		protected override void OnValidation(OperationResultHandler resultHandler) {
			base.OnValidation(resultHandler);
			buttons = GetComponentsInChildren<Button>(true);
			name = GetType().Name;
		}

		public void EnableButtons() {
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].enabled = true;
			}
		}

		public void DissableButtons() {
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].enabled = false;
			}
		}

	}
}
