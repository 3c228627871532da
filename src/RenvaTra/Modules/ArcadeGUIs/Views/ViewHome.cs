/*
 * Home screen view. Validation looks up the six menu buttons by path, then runs the base
 * validation, which caches every button and renames the object.
 */
using UnityEngine.UI;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.ArcadeGUIs.Views {
	public class ViewHome : ArcadeGUIView {
		public ViewHome() {

		}

		protected override void OnValidation(OperationResultHandler resultHandler) {
			GetElement<Button>("*/ButtonEnergy");
			GetElement<Button>("*/ButtonGetGold");
			GetElement<Button>("*/ButtonHelpers");
			GetElement<Button>("*/ButtonHighscore");
			GetElement<Button>("*/ButtonUpgradeIncome");
			GetElement<Button>("*/ButtonWeapons");
			base.OnValidation(resultHandler);
		}
	}
}
