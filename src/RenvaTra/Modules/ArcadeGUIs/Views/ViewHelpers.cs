/*
 * Helpers screen view; all behaviour comes from ArcadeGUIView.
 */
using UnityEngine.UI;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.ArcadeGUIs.Views {
	public class ViewHelpers : ArcadeGUIView {

		public ViewHelpers() {

		}
	}
}
