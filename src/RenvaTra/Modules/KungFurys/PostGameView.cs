/*
 * Collects the high-score rows, inactive ones included, and the four post-game buttons when
 * validated, then fills the rows from an entry array. Row order follows GetComponentsInChildren,
 * so the hierarchy order of the rows decides which rank each one shows.
 */
using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.KungFurys
{
	public class PostGameView : PVMonoBehaviour
	{
		public List<HighscoreRow> highscores;
		public RedirectedInputButton continueButton;
		public RedirectedInputButton purchaseButton;
		public RedirectedInputButton restorePurchaseButton;
		public RedirectedInputButton facebookButton;

		protected override void OnValidation (OperationResultHandler pResultHandler) {
			highscores = new List<HighscoreRow> (GetComponentsInChildren<HighscoreRow> (true));
			AssertTrue (highscores.Count > 0, "highscore rows");
			continueButton = GetElement<RedirectedInputButton> ("ButtonContinue");
			purchaseButton = GetElement<RedirectedInputButton> ("ButtonPurchase");
			restorePurchaseButton = GetElement<RedirectedInputButton> ("ButtonRestorePurchase");
			facebookButton = GetElement<RedirectedInputButton> ("ButtonFacebook");
		}

		/// <summary>
		/// Fills the rows in order; rows past the last entry are blanked.
		/// </summary>
		public void SetHighscores (HighscoreEntry[] entries) {
			// Ranks start at 1; with 8 rows and 3 entries, rows 4 to 8 get null and show blank.
			for (int i = 0; i < highscores.Count; i++)
				highscores[i].SetEntry (i + 1, i < entries.Length ? entries[i] : null);
		}
	}
}
