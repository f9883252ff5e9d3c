namespace Language.Components
{
    /// <summary>
    /// An object that changes with the language
    /// </summary>
    public interface IObjectLanguageSettings
    {
        /// <summary>
        /// Applies the values kept for this language. LanguageSettings.SetLanguage calls it on
        /// every scene object that implements this.
        /// </summary>
        void SetObject(SystemLanguage language);
    }
}
