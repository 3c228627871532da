/*
 * Writes one high-score line, "rank. name score", into this object's Text; a null entry blanks it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.KungFurys
{
	[RequireComponent (typeof (Text))]
	public class HighscoreRow : MonoBehaviour
	{
		public void SetEntry (int rank, HighscoreEntry entry) {
			GetComponent<Text> ().text = entry == null ? "" : string.Format ("{0}. {1} {2}", rank, entry.name, entry.score);
		}
	}
}
