using Language.Components;

namespace Language
{
    /// <summary>
    /// Entry point of the language tools: current language, its texts, and the change of language
    /// </summary>
    public static class LanguageSettings
    {
        private static ILanguageManager s_languageManager;
        private static ILanguageDAO s_languageDAO;

        public static SystemLanguage currentLanguage
        {
            get
            {
                // Every public member calls Init first, so the manager and DAO exist before use.
                Init();
                return s_languageManager.GetCurrentLanguage();
            }
        }

        public static string GetString(string key)
        {
            Init();
            return s_languageDAO.GetString(key);
        }

        /// <summary>
        /// Sets and keeps the language, loads its texts and applies it to every language component in scene
        /// </summary>
        public static void SetLanguage(SystemLanguage language)
        {
            Init();
            // The manager stores the language first, then the DAO loads that language's texts.
            s_languageManager.SetCurrentLanguage(language);
            s_languageDAO.SetCurrentLanguage(language);

            // FindObjectsOfType skips inactive objects, so those are not updated by this loop.
            foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
            {
                IObjectLanguageSettings objectLanguageSettings = behaviour as IObjectLanguageSettings;
                if (objectLanguageSettings != null)
                {
                    objectLanguageSettings.SetObject(language);
                }
            }
        }

        /// <summary>
        /// Both objects are created together on the manager's null check. The DAO is loaded with
        /// the stored language straight away.
        /// </summary>
        private static void Init()
        {
            if (s_languageManager == null)
            {
                s_languageManager = new LanguageManager();
                s_languageDAO = new LocalLanguageDAO();
                s_languageDAO.SetCurrentLanguage(s_languageManager.GetCurrentLanguage());
            }
        }
    }
}
