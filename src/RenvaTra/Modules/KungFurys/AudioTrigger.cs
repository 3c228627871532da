using UnityEngine;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Plays sounds through the audio provider it was last updated with; silent until then.
	/// </summary>
	public class AudioTrigger : MonoBehaviour, IUpdatable<IAudioProvider>
	{
		private IAudioProvider audioProvider;

		public void UpdateWith (IAudioProvider param) {
			audioProvider = param;
		}

		public void PlayAudio (string id) {
			if (audioProvider != null) audioProvider.Play (id);
		}
	}
}
