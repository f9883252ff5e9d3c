namespace Language.Components
{
    /// <summary>
    /// Values of a component T kept for one language
    /// </summary>
    [System.Serializable]
    public abstract class AComponentLanguageSetting<T>
    {
        /// <summary>
        /// Language this entry holds values for. It is serialized, so it is kept with the scene.
        /// </summary>
        [UnityEngine.SerializeField]
        private SystemLanguage m_language;

        public SystemLanguage GetLanguage()
        {
            return m_language;
        }

        public void SetLanguage(SystemLanguage language)
        {
            m_language = language;
        }

        /// <summary>
        /// Takes the values from the component
        /// </summary>
        public abstract void Setting(T component);

        /// <summary>
        /// Gives the values to the component
        /// </summary>
        public abstract void SetObject(ref T component);

        /// <summary>
        /// MemberwiseClone is shallow, so referenced objects such as a font are shared between the
        /// clone and the source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
