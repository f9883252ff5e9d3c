/*
 * Frees unused assets at scene start, then instantiates the prefab named by Game.Instance.nextGui,
 * if set, and clears that name.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class GuiSceneController : MonoBehaviour {

	[SerializeField]private GameObject[] Gui;

	void Start () {
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		
		if (Game.Instance.nextGui != string.Empty) {
			Instantiate (getGui (Game.Instance.nextGui));
			Game.Instance.nextGui = string.Empty;
			
		}
	}
	
	public GameObject getGui(string pName){
		GameObject g = null;
		
		// Scanning downward and overwriting means the lowest-index name match wins; null is
		// returned if none match.
		for (int i = Gui.Length-1; i >= 0; i--) {
			if(Gui[i].name == pName){
				g = Gui[i];
			}
		}
		return g;
	}

}
