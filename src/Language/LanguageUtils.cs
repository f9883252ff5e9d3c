namespace Language
{
    public static class LanguageUtils
    {
        /// <summary>
        /// Unity's language as the same-named language of ours, or Unknown
        /// </summary>
        public static SystemLanguage ConvertSystemLanguageUnityToCustom(UnityEngine.SystemLanguage language)
        {
            SystemLanguage result;
            // Matches on the enum name, e.g. Unity's French maps to French. A name we lack, such
            // as Japanese, gives Unknown.
            return System.Enum.TryParse(language.ToString(), out result) ? result : SystemLanguage.Unknown;
        }
    }
}
