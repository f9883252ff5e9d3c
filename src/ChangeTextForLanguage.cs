/*
 * On start, hides one of two text groups: if the current language matches any listed entry,
 * textsNormal is hidden, otherwise textsAleternative is hidden.
 */
using UnityEngine;

public class ChangeTextForLanguage : MonoBehaviour 
{
	[SerializeField] eLanguage[] languageForAlternative;
	[SerializeField] GameObject textsAleternative;
	[SerializeField] GameObject textsNormal;

	void Start()
	{
		bool isAlternative = false;
		for (int i = 0; i < languageForAlternative.Length; i++)
		{
			// Compares each enum name with the language code string, so entry names must equal the
			// codes exactly.
			if(Configuration.CurrentLanguage == languageForAlternative[i].ToString())
			{
				isAlternative = true;
				break;
			}
		}
		
		if(isAlternative)
		{
			textsNormal.SetActive(false);
		}
		else
		{
			textsAleternative.SetActive(false);
		}
	}
}
