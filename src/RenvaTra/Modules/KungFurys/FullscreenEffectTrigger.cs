using UnityEngine;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// Sends "#" + the effect's lower-case name to the scene's AnimatorStateChanger; NONE does nothing.
	/// </summary>
	public class FullscreenEffectTrigger : MonoBehaviour
	{
		public enum TriggerType
		{
			NONE,
			FLASH,
			SHAKE,
			BLOOD
		}

		public void TriggerFullscreenEffect (TriggerType type) {
			if (type == TriggerType.NONE) return;
			AnimatorStateChanger changer = FindObjectOfType<AnimatorStateChanger> ();
			if (changer != null) changer.TriggerStateChangeInChildren ("#" + type.ToString ().ToLower ());
		}
	}
}
