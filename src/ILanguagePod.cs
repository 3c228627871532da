using RenvaTra.Globalization;

/// <summary>
/// identifies who supplies the language used in the game
/// </summary>
public interface ILanguagePod
{
    /// <summary>
    /// Callers get the language and its string database from the same supplier.
    /// </summary>
    Globalizer.Language GetLanguage();
    StringDatabase GetStringDatabase();
}
