/*
 * Sets a text from an Inspector list to the device's system language and destroys its own
 * GameObject when Close is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelController : MonoBehaviour {

    [SerializeField]
    private Text m_BridadexText;

    [SerializeField]
    private List<TextLanguage> m_TextLanguages;

    private void Start()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;

        // When several entries share a language, the first one in the list wins.
        TextLanguage language = m_TextLanguages.Find(x => x.systemLanguage == systemLanguage);

        if (language != null)
        {
            m_BridadexText.text = language.text;
        }else
        {
            // When no entry matches the system language, the English entry is used.
            m_BridadexText.text = m_TextLanguages.Find(x => x.systemLanguage == SystemLanguage.English).text;
        }
       
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    [System.Serializable]
	public class TextLanguage
	{
        public SystemLanguage systemLanguage;
        public string text;
    }
}
