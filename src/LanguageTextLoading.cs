/*
 * Localizes a TextMesh at start from the application language reported by IxviRo. Russian gets its
 * own font, material and optional character size; all other languages get the normal pair. A
 * coroutine waits until the end of the frame, then hides the assigned MeshRenderer if the store's
 * remove-ads unlock is owned.
 */
using UnityEngine;
using System.Collections;

public class LanguageTextLoading : MonoBehaviour {
	
	[SerializeField] private string _id;
	[SerializeField] private Material _russian3DTextMaterial;
	[SerializeField] private Material _normal3DTextMaterial;
	[SerializeField] private Font _NormalFont;
	[SerializeField] private Font _RussianFont;
	[SerializeField] private float _CharacterSizeRuso;
	private string _lang;
	
	private TextMesh _text;
	
	[SerializeField] private MeshRenderer _meshRenderer;
	
	[SerializeField] private int  _charDivision;
	

	private void Start()
	{
		StartCoroutine(SetObjectEnabledFromStore());

		changeLanguage();
	}
	
	private IEnumerator SetObjectEnabledFromStore()
	{
		// Waiting until the end of the frame delays the store query until after this frame's Start
		// calls.
		yield return new WaitForEndOfFrame();
		_meshRenderer.enabled = !MyStore.Instance.IsRemoveAdsUnlocked();
	}
	
	private void Update()
	{
	}

	
	private void changeLanguage()
	{
		_text = GetComponent<TextMesh>();
		_lang = IxviRo.GetInstance().GetApplicationLanguage();
		
		Color c = _text.color;
		
		if(_lang == "ru")
		{
			_text.font = _RussianFont;
			_text.renderer.material = _russian3DTextMaterial;
			
			// A size of zero or less keeps the TextMesh's current character size.
			if(_CharacterSizeRuso > 0)
				_text.characterSize = _CharacterSizeRuso;
		}
		else
		{
			_text.font = _NormalFont;
			_text.renderer.material = _normal3DTextMaterial;
		}
		
		if(_id != string.Empty)
		{
			_text.text = IxviRo.GetInstance().GetLanguageValue(_id);
			
			if(_charDivision != 0)
				_text.text = Game.Instance.DividirTexto(_text.text, _charDivision);
		}
		
		// Puts back the color read before the material swap, so the new material keeps the
		// original tint.
		_text.renderer.material.color = c;
	}

}
