namespace Language
{
    /// <summary>
    /// Keeps the language the game is in
    /// </summary>
    public interface ILanguageManager
    {
        /// <summary>
        /// Returns the language in use, which SetCurrentLanguage replaces.
        /// </summary>
        SystemLanguage GetCurrentLanguage();
        void SetCurrentLanguage(SystemLanguage language);
        SystemLanguage[] GetLanguagesSupported();
    }
}
