using UnityEngine;

/// <summary>
/// Points this Canvas at the camera named "Gui Camera"; last match wins.
/// </summary>
public class BonusFrame : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		//buscamos camara del gui.
		foreach( Camera cam in Camera.allCameras )
			if( cam.name == "Gui Camera" )
				GetComponent<Canvas>().worldCamera = cam;		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
