using System;
using UnityEngine.UI;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// A message with an OK button; OK hides both and calls the onClose given with the message.
	/// </summary>
	public class ModalMessage : PVMonoBehaviour
	{
		private Text message;
		private RedirectedInputButton okButton;

		protected override void OnValidation (OperationResultHandler pResultHandler) {
			message = GetElement<Text> ("Message");
			okButton = GetElement<RedirectedInputButton> ("ButtonModalOk");
		}

		void Start () {
			okButton.gameObject.SetActive (false);
		}

		public void ShowMessage (string key, Action onClose) {
			message.text = key;
			okButton.ClearListeners ();
			okButton.gameObject.SetActive (true);
			okButton.AddListener (delegate(RedirectedInputButton button) {
				okButton.ClearListeners ();
				okButton.gameObject.SetActive (false);
				message.text = "";
				if (onClose != null) onClose ();
			});
		}
	}
}
