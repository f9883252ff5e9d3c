using System.Collections.Generic;

namespace Language.Components
{
    /// <summary>
    /// Abstract class
    /// Components Language Settings
    /// </summary>
    [UnityEngine.DisallowMultipleComponent]
    public abstract class AComponentsLanguageSettings<T, H> : UnityEngine.MonoBehaviour, IObjectLanguageSettings where H : AComponentLanguageSetting<T>, new()
    {
        //Component to be changing attribute
        [UnityEngine.SerializeField]
        protected T m_component;
        //Value default
        [UnityEngine.SerializeField]
        private H m_settingDefault = new H();
        //List of the all config by languages
        [UnityEngine.SerializeField]
        private List<H> m_listSettingComponent = new List<H>();

        //component
        public T component
        {
            get
            {
                return m_component;
            }
            set
            {
                m_component = value;
            }
        }

        /// <summary>
        /// All config by language
        /// </summary>
        public List<H> listSettingComponent
        {
            get
            {
                return m_listSettingComponent;
            }
        }

        /// <summary>
        /// The awake of the object
        /// </summary>
        protected virtual void Awake()
        {
            // An unassigned component falls back to the T on this same GameObject.
            if (m_component == null)
            {
                m_component = GetComponent<T>();
            }
        }

        /// <summary>
        /// The start of the object
        /// </summary>
        protected virtual void Start()
        {
        }

        /// <summary>
        /// Setting the specified language.
        /// </summary>
        /// <param name="language">Language</param>
        public virtual void Setting(SystemLanguage language)
        {
            // The loop never stops early, so if the list holds the same language twice, the last
            // match is used.
            H componentLanguageSetting = default(H);

            //check if the object there are the language
            for (int i = 0; i < m_listSettingComponent.Count; i++)
            {
                H item = m_listSettingComponent[i];
                if (item.GetLanguage() == language)
                {
                    componentLanguageSetting = item;
                }
            }

            //the object there aren't the language, then add
            if (componentLanguageSetting == null)
            {
                //created exemplar and add in the list
                componentLanguageSetting = new H();
                // Setting captures the component's current values into the new entry. The entry is
                // then tagged with the language and appended.
                componentLanguageSetting.Setting(m_component);
                componentLanguageSetting.SetLanguage(language);
                m_listSettingComponent.Add(componentLanguageSetting);
            }
            else
            {
                //update the existing language
                componentLanguageSetting.Setting(m_component);
            }
        }

        /// <summary>
        /// Sets the object.
        /// </summary>
        /// <param name="language">Language</param>
        public virtual void SetObject(SystemLanguage language)
        {
            H componentLanguageSetting = default(H);

            //check if the object there are the language
            for (int i = 0; i < m_listSettingComponent.Count; i++)
            {
                H item = m_listSettingComponent[i];
                if (item.GetLanguage() == language)
                {
                    componentLanguageSetting = item;
                }
            }

            //the current language not exist, then used default language
            if (componentLanguageSetting == null)
            {
                // With no entry for the language, the default is applied. For a Text, an empty
                // default has a null font and changes nothing.
                m_settingDefault.SetObject(ref m_component);
            }
            else
            {
                componentLanguageSetting.SetObject(ref m_component);
            }
        }

        /// <summary>
        /// Sets the default setting.
        /// </summary>
        public virtual void SetDefaultSetting()
        {
            // Replaces the default with a fresh entry captured from the component's current state.
            m_settingDefault = new H();
            m_settingDefault.Setting(m_component);
        }

        /// <summary>
        /// Determines whether the current setting of language.
        /// </summary>
        /// <returns><c>true</c> if is the current setting by language; otherwise, <c>false</c>.</returns>
        /// <param name="language">Language</param>
        public virtual bool CompareCurrentSetting(SystemLanguage language)
        {
            H componentLanguageSetting = default(H);

            //check if there are the language in the object
            for (int i = 0; i < m_listSettingComponent.Count; i++)
            {
                H item = m_listSettingComponent[i];
                if (item.GetLanguage() == language)
                {
                    componentLanguageSetting = item;
                }
            }

            //if the language not exist in the object, it isn't the current setting
            if (componentLanguageSetting == null)
            {
                // A language with no entry is never current. Otherwise the entry's Equals receives
                // the component itself, so H must know how to compare against T.
                return false;
            }
            else
            {
                //comparate the current with setting
                return componentLanguageSetting.Equals(m_component);
            }
        }

        /// <summary>
        /// Check if the default setting is null
        /// </summary>
        /// <returns><c>true</c>, if setting is null, <c>false</c> otherwise.</returns>
        public virtual bool DefaultSettingIsNull()
        {
            // "Null" here means equal to a fresh H, so this relies on H.Equals comparing values,
            // as TextLanguageSetting does.
            return m_settingDefault.Equals(new H());
        }

        /// <summary>
        /// To copy the specified values from a given object
        /// </summary>
        /// <returns><c>true</c>, if values was copied, <c>false</c> otherwise.</returns>
        /// <param name="obj">Object</param>
        public virtual bool CopyValues(object obj)
        {
            //cehck if the objects are lquals
            if (GetType() != obj.GetType())
            {
                // Only an object of exactly the same runtime type is copied. Any other type leaves
                // this object unchanged.
                return false;
            }

            //copy the setting default
            m_settingDefault = ((AComponentsLanguageSettings<T, H>)obj).m_settingDefault.Clone() as H;

            //clear the list current
            m_listSettingComponent.Clear();

            //copy the list each setting
            foreach (var item in ((AComponentsLanguageSettings<T, H>)obj).listSettingComponent)
            {
                // Each entry is cloned so that the two objects do not share entries. Because the
                // clones are shallow, assets they reference are still shared.
                m_listSettingComponent.Add(item.Clone() as H);
            }

            return true;
        }
    }
}
