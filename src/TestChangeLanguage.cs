/*
 * Sample component: on start it gives both StringLanguageSettings an attribute value and gives the
 * second a text with a {0} slot, and its two public methods switch the global language to Spanish
 * or English.
 */
using UnityEngine;
using Language;
using Language.Components;

public class TestChangeLanguage : MonoBehaviour 
{
	[SerializeField]private StringLanguageSettings m_setParameterLanguageSettings;
	[SerializeField]private StringLanguageSettings m_setParameterAndTextLanguageSettings;

	private void Start()
	{
		m_setParameterLanguageSettings.SetAttribute(" MultiLanguageTools");
		m_setParameterAndTextLanguageSettings.SetText("Hola soy {0}");
		m_setParameterAndTextLanguageSettings.SetAttribute(" MultiLanguageTools");
	}
	
	public void ChangeLanguageSpanish()
	{
		LanguageSettings.SetLanguage(Language.SystemLanguage.Spanish);
	}

	public void ChangeLanguageEnglish()
	{
		LanguageSettings.SetLanguage(Language.SystemLanguage.English);
	}
}
