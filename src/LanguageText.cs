/*
 * Localizes a TextMesh on Awake and, when updateLanguageRunTime is set, again whenever the current
 * language changes. changeLanguage picks the Russian or normal font and material, preferring
 * inspector values and falling back to the prefab list. It then loads the text for _id and applies
 * the first size entry for the language.
 */
using UnityEngine;

public class LanguageText : MonoBehaviour 
{
	[System.Serializable]
	public class SizeLanguage
	{
		[SerializeField] eLanguage language;
		/// <summary>
		/// A value of -1 means this setting is left unchanged for the language.
		/// </summary>
		[SerializeField] public float SizeText = -1;
		[SerializeField] public float characterSize = -1;
		[SerializeField] public  float lineSpacing = -1;

		public string nameLanguage { get { return language.ToString(); } }
	}

	[SerializeField] protected string _id;
	[SerializeField] protected bool forcingUppercase;
	[SerializeField] private bool updateLanguageRunTime;
	[SerializeField] protected SizeLanguage[] sizeLanguage;
	
	protected TextMesh _text;

	[SerializeField] protected int  _charDivision;

	[SerializeField] protected bool changeMaterial = true;


	[SerializeField] protected Font m_fontRussian;
	[SerializeField] protected Material m_materialRussian;
	
	[SerializeField] protected Font m_fontNormal;
	[SerializeField] protected Material m_materialNormal;
	
	private void Awake()
	{
		changeLanguage();
	}
	
	protected virtual void changeLanguage()
	{
		if(_text == null)_text = GetComponent<TextMesh>();
		
		// The color is saved before the material swap and written onto the new material at the
		// end, so the tint survives the change.
		Color c = _text.color;
		
		if(changeMaterial)
		{
			if(Configuration.CurrentLanguage == "ru")
			{
				if(null == m_fontRussian)
				{
					_text.font = Game.Instance.getPrefabsList().RussianFont;
				}
				else
				{
					_text.font = m_fontRussian;
				}

				if(null == m_materialRussian)
				{
					_text.renderer.material = Game.Instance.getPrefabsList().Russian3DTextMaterial;
				}
				else
				{
					_text.renderer.material = m_materialRussian;
				}
				
			}
			else
			{
				if(null == m_fontNormal)
				{
					_text.font = Game.Instance.getPrefabsList().NormalFont;
				}
				else
				{
					_text.font = m_fontNormal;
				}

				if(null == m_materialNormal)
				{
					_text.renderer.material = Game.Instance.getPrefabsList().Normal3DTextMaterial;
				}
				else
				{
					_text.renderer.material = m_materialNormal;
				}
			}
		}

		// An empty _id leaves the current text in place, so only the font, material and size
		// change.
		if(_id != string.Empty)
		{
			if(!forcingUppercase)	_text.text = IxviRo.GetInstance().GetLanguageValue(_id);
			else 					_text.text = IxviRo.GetInstance().GetLanguageValue(_id).ToUpper();
			
			// A nonzero _charDivision passes the text to Game.DividirTexto with that value.
			if(_charDivision != 0)
				_text.text = Game.Instance.DividirTexto(_text.text, _charDivision);
		}

		// Only the first entry matching the language is used; the break skips any later
		// duplicates.
		for(int i = 0; i < sizeLanguage.Length; i++)
		{
			SizeLanguage sl = sizeLanguage[i];
			if(Configuration.CurrentLanguage == sl.nameLanguage)
			{
				if(sl.SizeText != -1)
				{
					// SizeText scales the whole transform uniformly, for example 0.8 gives a local
					// scale of (0.8, 0.8, 0.8).
					this.transform.localScale = Vector3.one * sl.SizeText;
				}
				
				if(sl.lineSpacing != -1)
				{
					_text.lineSpacing = sl.lineSpacing;
				}
				
				if(sl.characterSize != -1)
				{
					_text.characterSize = sl.characterSize;
				}
				
				break;
			}
		}

		_text.renderer.material.color = c;

		
	}

	/// <summary>
	/// It starts null, so the first enabled Update reruns changeLanguage once unless
	/// CurrentLanguage is null.
	/// </summary>
	string lastLanguage;
	private void Update()
	{
		if(!updateLanguageRunTime)
			return;

		if(lastLanguage != Configuration.CurrentLanguage)
		{
			lastLanguage = Configuration.CurrentLanguage;
			changeLanguage();
		}
	}
}
