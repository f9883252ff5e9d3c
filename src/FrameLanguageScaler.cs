/*
 * At start, sets this object's x scale from the entry whose language matches the current language,
 * keeping y and z. If no entry matches, the scale is left as it is.
 */
using UnityEngine;

public class FrameLanguageScaler : MonoBehaviour
{
	[System.Serializable]
	public class OffsetLanguage
	{
		[SerializeField] public eLanguage language;
		[SerializeField] public float xScale;
	}

	[SerializeField] OffsetLanguage[] scales;
	
	private void Start()
	{
		int scaleIndex= languageScale();
		if (scaleIndex!= -1)
		{
			this.transform.localScale = new Vector3(scales[scaleIndex].xScale, this.transform.localScale.y, this.transform.localScale.z);
		}
	}
	
	private int languageScale()
	{
		
		// Searches from the end, so if a language is listed twice the later entry wins.
		for (int i = (scales.Length-1); i >= 0; i--)
		if (Configuration.CurrentLanguage == scales[i].language.ToString())
			return i;
		
		return -1;
	}
}
