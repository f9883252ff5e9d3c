/*
 * Resolves the game language and persists it in PlayerPrefs under "currentLanguage". The first
 * GetCurrentLanguage call uses the stored value if present; otherwise it reads the
 * Language/Configuration XML, takes the device language when it appears in the supported list or
 * else the configured default, and saves that choice so later sessions read it from PlayerPrefs.
 * Later calls return the cached value.
 */
using Language;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using SystemLanguage = Language.SystemLanguage;

/// <summary>
/// Class for manage language by default is stored in PlayerPrefs
/// </summary>
public class LanguageManager : ILanguageManager
{		//PlayerPrefs ID to store language
	private const string m_idLanguage = "currentLanguage";
	private SystemLanguage m_currentLanguage;
	private bool m_isInitilized;


	/// <summary>
	/// Return the language are currently in game
	/// </summary>
	/// <returns>language</returns>
	public SystemLanguage GetCurrentLanguage()
	{
		if (m_isInitilized)
		{
			return m_currentLanguage;
		}

		// "-" is the fallback when nothing is stored; the stored name is parsed ignoring case.
		if (!PlayerPrefs.GetString(m_idLanguage, "-").Equals("-"))
		{
			m_currentLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString(m_idLanguage), true);
		}
		else
		{
			TextAsset textAsset = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
			XmlDocument xmlDocument = new XmlDocument();
			// A null resolver stops the XML loader from fetching external resources.
			xmlDocument.XmlResolver = null;
			try
			{
				xmlDocument.LoadXml(textAsset.text);
				// The supported list is one semicolon-separated value, for example
				// "English;Spanish".
				List<string> languageNames = new List<string>(getXMLelementByAttribute(xmlDocument, "languagessupported").Split(';'));
				SystemLanguage language = LanguageUtils.ConvertSystemLanguageUnityToCustom(Application.systemLanguage);
				if (languageNames.Contains(language.ToString()))
				{
					m_currentLanguage = (language);
				}
				else
				{
					m_currentLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), getXMLelementByAttribute(xmlDocument, "defaultlanguage"), true);
				}
			}
			catch (System.IO.IOException e)
			{
				Debug.LogError("Error load file Configuration " + textAsset + "\n" + e.Message);
			}
			
			//save language
			SetCurrentLanguage(m_currentLanguage);
		}


		m_isInitilized = true;
		return m_currentLanguage;
	}

	/// <summary>
	/// Scans every string element and returns the text of the last one whose first attribute equals
	/// id, or an empty string when none matches.
	/// </summary>
	private string getXMLelementByAttribute(XmlDocument xmlDocument, string id)
	{
		string result = string.Empty;
		if (xmlDocument != null)
		{
			XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("string");
			if (xmlNodeList != null)
			{
				foreach (XmlNode childrenNode in xmlNodeList)
				{
					if (childrenNode.Attributes[0].InnerText.Equals(id))
					{
						result = childrenNode.InnerText;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Setting the current language and save in PlayerPrefs
	/// </summary>
	/// <param name="language">language</param>
	public void SetCurrentLanguage(SystemLanguage language)
	{
		m_currentLanguage = language;
		PlayerPrefs.SetString(m_idLanguage, language.ToString());
	}

	public SystemLanguage[] GetLanguagesSupported()
	{
		List<SystemLanguage> listResult = new List<SystemLanguage>();
		TextAsset textAsset = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(textAsset.text);               
			List<string> languageNames = new List<string>(getXMLelementByAttribute(xmlDocument, "languagessupported").Split(';'));
			foreach (string languageStr in languageNames)
			{
				// Each name is parsed ignoring case; only IOException is caught, so a name that is
				// not an enum member throws to the caller.
				listResult.Add((SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), languageStr, true));
			}
		}
		catch (System.IO.IOException e)
		{
			Debug.LogError("Error load file Configuration " + textAsset + "\n" + e.Message);
		}
		return listResult.ToArray();
	}
}
