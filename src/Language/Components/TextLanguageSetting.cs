/*
 * Setting copies the Text's font, and SetObject puts it back only when one was stored, so a null
 * font leaves the component's font unchanged. Equals compares by font alone and accepts either a
 * Text or another setting.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Language.Components
{
    /// <summary>
    /// Font of a Text for one language
    /// </summary>
    [System.Serializable]
    public class TextLanguageSetting : AComponentLanguageSetting<Text>
    {
        [SerializeField]
        private Font m_font;

        public override void Setting(Text component)
        {
            m_font = component.font;
        }

        public override void SetObject(ref Text component)
        {
            if (m_font != null)
            {
                component.font = m_font;
            }
        }

        public override bool Equals(object obj)
        {
            Text text = obj as Text;
            if (text != null)
            {
                return text.font == m_font;
            }
            TextLanguageSetting setting = obj as TextLanguageSetting;
            // null or any other type compares unequal.
            return setting != null && setting.m_font == m_font;
        }
    }
}
