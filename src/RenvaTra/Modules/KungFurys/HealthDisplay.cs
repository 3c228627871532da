using UnityEngine;

namespace RenvaTra.Modules.KungFurys
{
	/// <summary>
	/// One HealthDisplayHeart child per point of health; hearts past the maximum are hidden.
	/// </summary>
	public class HealthDisplay : MonoBehaviour
	{
		public void SetMaxHealth (int maxHealth) {
			HealthDisplayHeart[] hearts = GetComponentsInChildren<HealthDisplayHeart> (true);
			for (int i = 0; i < hearts.Length; i++) hearts[i].gameObject.SetActive (i < maxHealth);
		}

		public void SetHealth (int health) {
			HealthDisplayHeart[] hearts = GetComponentsInChildren<HealthDisplayHeart> (true);
			for (int i = 0; i < hearts.Length; i++) hearts[i].SetState (i < health);
		}
	}
}
