namespace Language
{
    /// <summary>
    /// Languages the game can be in, named as Unity names them
    /// </summary>
    public enum SystemLanguage
    {
        /// <summary>
        /// Names must match Unity's SystemLanguage names, because LanguageUtils converts between
        /// the two by name.
        /// </summary>
        English,
        French,
        German,
        Italian,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }
}
