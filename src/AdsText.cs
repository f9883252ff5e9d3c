using UnityEngine;
using System.Collections;
using Language;

public class AdsText : MonoBehaviour {

	[SerializeField] Font RussianFont;
	[SerializeField] Material RussianMaterial;
	[SerializeField] ResourcesLoader loader;

	TextMesh text;

	// Use this for initialization
	void Start () 
	{
		text = gameObject.GetComponent<TextMesh> ();
		text.text = string.Empty;

		StartCoroutine (WaitFirstFrame ());

	}
	
	private System.Collections.IEnumerator WaitFirstFrame() 
	{
		yield return null;

		text.text = string.Empty;
		// Keeps the text empty until loader.mustLoad turns true; the store is queried only after
		// that.
		while (!loader.mustLoad)
			yield return null;
		//If user has bought ads free we don't show text.
		if( MyStore.Instance.FindProduct("removeads").stock > 0f ) 
		{
			Destroy( this.gameObject );
		}
		else
		{
			text.text = LanguageSettings.GetString("text_ads_loading");
			//Special case because it uses a particular font and material.
			if( LanguageSettings.currentLanguage == Language.SystemLanguage.Russian ) 
			{
				text.font = RussianFont;
				// The Russian font is paired with its own material on this object's renderer.
				text.gameObject.GetComponent<MeshRenderer>().material = RussianMaterial;
			}
		}
	}

}
