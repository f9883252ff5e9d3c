/*
 * The shown text comes either from an id looked up through LanguageSettings.GetString or from a
 * literal format. It goes through string.Format when an attribute is set. Every setter, and every
 * language change, reruns UpdateText. SetObject lets the base class apply its per-language setting
 * before the text is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Language.Components
{
    /// <summary>
    /// Text of a UI Text taken from the language file by id (or set), with an attribute put in its {0}
    /// </summary>
    public class StringLanguageSettings : AComponentsLanguageSettings<Text, TextLanguageSetting>
    {
        [SerializeField]
        private string m_idString = string.Empty;

        private string m_text;
        private object m_attribute;

        protected override void Awake()
        {
            base.Awake();
            if (DefaultSettingIsNull())
            {
                SetDefaultSetting();
            }
        }

        protected override void Start()
        {
            SetObject(LanguageSettings.currentLanguage);
        }

        public override void SetObject(SystemLanguage language)
        {
            base.SetObject(language);
            UpdateText();
        }

        public void SetIdString(string id)
        {
            m_idString = id;
            UpdateText();
        }

        public void SetText(string format)
        {
            // Clearing the id makes UpdateText use this format instead of a looked-up string.
            m_idString = string.Empty;
            m_text = format;
            UpdateText();
        }

        public void SetAttribute(int attribute)
        {
            m_attribute = attribute;
            UpdateText();
        }

        public void SetAttribute(string attribute)
        {
            m_attribute = attribute;
            UpdateText();
        }

        private void UpdateText()
        {
            if (m_component == null)
            {
                m_component = GetComponent<Text>();
            }
            // The Text's content at the first update becomes the fallback format. It is captured
            // only once, so later formatted output is never reused as a format.
            if (m_text == null)
            {
                m_text = m_component.text;
            }

            string text = m_idString != string.Empty ? LanguageSettings.GetString(m_idString) : m_text;
            // With no attribute the text is shown as is. Otherwise "Level {0}" with attribute 3
            // becomes "Level 3".
            m_component.text = m_attribute == null ? text : string.Format(text, m_attribute);
        }
    }
}
