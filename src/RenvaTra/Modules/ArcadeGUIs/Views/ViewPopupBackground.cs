/*
 * Popup background view; all behaviour comes from ArcadeGUIView.
 */
using UnityEngine.UI;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.ArcadeGUIs.Views {
	public class ViewPopupBackground : ArcadeGUIView {

		public ViewPopupBackground() {

		}
	}
}
