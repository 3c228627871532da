/*
 * Holds the HUD's labels, hearts, post-game view, modal message and loading line, filled in when
 * validated by type or by child path below this object. States and the player reach them through
 * the public fields; the private loading Text changes only via ShowLoading.
 */
using UnityEngine;
using UnityEngine.UI;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using RenvaTra.AnimatorStateMachines;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Scores, hearts, the post-game view and the modal message, found below this object by name.
	/// </summary>
	public class KungFuryHUD : PVMonoBehaviour
	{
		public ScoreLabel scoreLabel;
		public ScoreLabel hiScoreLabel;
		public ScoreLabel finalScoreLabel;
		public HealthDisplay healthDisplay;
		public PostGameView postGameView;
		public ModalMessage modalMessage;
		public AnimatorStateMachine animatorStateMachine;
		private Text loading;

		protected override void OnValidation (OperationResultHandler pResultHandler) {
			animatorStateMachine = GetElement<AnimatorStateMachine> ();
			scoreLabel = GetElement<ScoreLabel> ("Score");
			hiScoreLabel = GetElement<ScoreLabel> ("HiScore");
			// Two levels down: FinalScore under the PostGameView child, not a direct child.
			finalScoreLabel = GetElement<ScoreLabel> ("PostGameView/FinalScore");
			healthDisplay = GetElement<HealthDisplay> ();
			postGameView = GetElement<PostGameView> ();
			modalMessage = GetElement<ModalMessage> ();
			loading = GetElement<Text> ("Loading");
		}

		public void ShowLoading (bool show) {
			loading.text = show ? "LOADING..." : "";
		}
	}
}
