using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Globalization
{
	/// <summary>
	/// Shows the text of key, in the language pod's language, on the Text of its object.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class GlobalizedText : MonoBehaviour, IPreloadable<ILanguagePod>, IUpdatable<ILanguagePod>
	{
		public string key;

		public IEnumerable Preload(ILanguagePod pod)
		{
			yield break;
		}

		public void UpdateWith(ILanguagePod pod)
		{
			GetComponent<Text>().text = pod.GetStringDatabase().GetString(key, pod.GetLanguage());
		}
	}
}
