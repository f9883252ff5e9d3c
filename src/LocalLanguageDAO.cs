using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Language;
using SystemLanguage = Language.SystemLanguage;

/// <summary>
/// Local language data access
/// </summary>
public class LocalLanguageDAO : ILanguageDAO 
{
	//Path where are the language files
	private string m_pathLanguage = string.Empty;

	//Namefile where each one are the text to each language
	private string m_nameFile = string.Empty;

	//cache of dictionary for each language
	private Dictionary<string, string> m_languageCurrentChached = new Dictionary<string, string>();

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalLanguageDAO"/> class.
	/// </summary>
	public LocalLanguageDAO()
	{
		//read the xml configuration
		TextAsset textAsset = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver keeps the parser from fetching external DTDs or entities named in the
		// file.
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(textAsset.text);               

			m_nameFile = getXMLelementByAttribute(xmlDocument, "namefile");
			m_pathLanguage = getXMLelementByAttribute(xmlDocument, "pathstrings");
		}
		catch (System.IO.IOException e)
		{            
			Debug.LogError("Error load file Configuration " + textAsset + "\n" + e.Message);
		}
	}

	/// <summary>
	/// Return the value of certain attribute
	/// </summary>
	/// <param name="xmlDocument">configuration xml document</param>
	/// <param name="id">name of node</param>
	/// <returns>value of node</returns>
	private string getXMLelementByAttribute(XmlDocument xmlDocument, string id)
	{
		string result = string.Empty;
		if (xmlDocument != null)
		{
			XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("string");
			if (xmlNodeList != null)
			{
				foreach (XmlNode  childrenNode in xmlNodeList)
				{
					// Matches on each string element's first attribute; if several match, the last
					// one wins, and no match gives an empty string.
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
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="id">key.</param>
	public string GetString(string id)
	{
		if (id.Equals(string.Empty))
		{
			return string.Empty;
		}

		if (m_languageCurrentChached.ContainsKey(id))
		{
			return m_languageCurrentChached[id];
		}

		// Unknown keys return this marker instead of throwing; until SetCurrentLanguage loads a
		// file, every key ends here.
		return "KEY NOT FOUND";
	}

	/// <summary>
	/// Setting the current language.
	/// </summary>
	/// <param name="language">Language.</param>
	public void SetCurrentLanguage(SystemLanguage language)
	{
		// Cleared first, so a failed load leaves no strings from the previous language.
		m_languageCurrentChached.Clear();
		
		// The Resources path is pathstrings/language/namefile, for example .../Spanish/..., given
		// without a file extension.
		TextAsset textAsset = Resources.Load(m_pathLanguage + "/" + language.ToString() + "/" + m_nameFile, typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("string");
			if (xmlNodeList != null)
			{
				foreach (XmlNode  childrenNode in xmlNodeList)
				{
					// A duplicate key throws here; the general catch logs it and keeps only the
					// entries added before it.
					m_languageCurrentChached.Add(childrenNode.Attributes[0].InnerText, childrenNode.InnerText);
				}
			}
		}
		catch(System.IO.IOException e)
		{
			Debug.LogErrorFormat("Error: language {0} not support", language.ToString() + "\n\n" + e.Message);
		}
		catch (XmlException xmlExeption)
		{
			Debug.LogError(xmlExeption.Message);
		}
		catch (System.Exception exe)
		{
			Debug.LogError("Error Fatal.\n "+ exe.Message);
		}

	}
}
