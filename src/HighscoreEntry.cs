using System;

/// <summary>
/// One row of a highscore list. Sorting puts the highest score first.
/// </summary>
[Serializable]
public class HighscoreEntry : IComparable<HighscoreEntry>
{
	public static readonly HighscoreEntry Empty = new HighscoreEntry (0, "", "");

	public int score;
	public string name;
	public string id;

	public HighscoreEntry () {}

	public HighscoreEntry (int score, string name, string id) {
		this.score = score;
		this.name = name;
		this.id = id;
	}

	public int CompareTo (HighscoreEntry other) {
		return other.score.CompareTo (score);
	}
}
