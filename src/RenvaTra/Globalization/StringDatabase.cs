using System;
using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableResource;

namespace RenvaTra.Globalization
{
	/// <summary>
	/// Texts by key, one per Globalizer.Language in the enum's order.
	/// </summary>
	public class StringDatabase : PRScriptableObject
	{
		[Serializable]
		public class Entry
		{
			public string key;
			public string[] texts;
		}

		public List<Entry> entries = new List<Entry>();

		public override void OnValidation(OperationResultHandler pHandler)
		{
			int languages = Enum.GetValues(typeof(Globalizer.Language)).Length;
			foreach (Entry entry in entries)
				AssertTrue(entry.texts != null && entry.texts.Length == languages, "texts of " + entry.key);
		}

		/// <summary>
		/// The key's text in the language; the key itself when it has none.
		/// </summary>
		public string GetString(string key, Globalizer.Language language)
		{
			Entry entry = entries.Find(e => e.key == key);
			return entry != null ? entry.texts[(int)language] : key;
		}
	}
}
