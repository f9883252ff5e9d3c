/*
 * At start, walks this object and all of its descendants recursively. Each TextMesh without a
 * LanguageText gets the Russian or normal 3D text material for the current language and keeps its
 * color.
 */
using UnityEngine;

public class TextChildMaterialChanger : MonoBehaviour 
{

	private void Start()
	{
		changeChildMaterial(this.transform);
	}
	
	private void Update()
	{

	}

	private void changeChildMaterial(Transform pT)
	{
		TextMesh tm = pT.GetComponent<TextMesh>();
		
		// Objects with a LanguageText are skipped, but their children are still visited.
		if(tm != null)
		if(pT.GetComponent<LanguageText>() == null)
		{
			Color c = tm.color;
			
			if(Configuration.CurrentLanguage == "ru")
			tm.renderer.material = Game.Instance.getPrefabsList().Russian3DTextMaterial;	
			else
			tm.renderer.material = Game.Instance.getPrefabsList().Normal3DTextMaterial;
			
			tm.renderer.material.color = c;
		}

		foreach (Transform child in pT)
		{
			changeChildMaterial(child);
		}
	}

}
