/*
 * Writes an integer, via int.ToString, as this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.KungFurys
{
	[RequireComponent (typeof (Text))]
	public class ScoreLabel : MonoBehaviour
	{
		public void SetValue (int value) {
			GetComponent<Text> ().text = value.ToString ();
		}
	}
}
