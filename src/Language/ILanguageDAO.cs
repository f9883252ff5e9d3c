namespace Language
{
    /// <summary>
    /// Gives the texts of the current language by id
    /// </summary>
    public interface ILanguageDAO
    {
        /// <summary>
        /// Returns the text for an id in the language last given to SetCurrentLanguage.
        /// </summary>
        string GetString(string id);
        void SetCurrentLanguage(SystemLanguage language);
    }
}
