/*
 * Adjusts the attached camera once, at Start, so a view designed for virtualAspectRatio fits the
 * screen: orthographicSize or fieldOfView is scaled by virtual over actual aspect, or the camera
 * aspect is forced when stretching.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour {
	
	[SerializeField] private float virtualAspectRatio;
	[SerializeField] private ScaleMode scaleMode;
	
	// Use this for initialization
	void Start () {
		float currentAspectRatio = (float)Screen.width/(float)Screen.height;
		
		if(GetComponent<Camera>().orthographic == true){
			
			switch(scaleMode){
			case ScaleMode.ScaleAndCrop:
				GetComponent<Camera>().orthographicSize *= virtualAspectRatio/ currentAspectRatio;
				break;
			case ScaleMode.ScaleToFit:
				// ScaleToFit only enlarges the view on screens narrower than the virtual ratio;
				// virtual 1.5 on a 1.333 screen multiplies the size by about 1.125.
				if(virtualAspectRatio <= currentAspectRatio){
					return;
				}
				GetComponent<Camera>().orthographicSize *= virtualAspectRatio/ currentAspectRatio;
				break;
			case ScaleMode.StretchToFill:
				GetComponent<Camera>().aspect = virtualAspectRatio;
				break;
			}
		}else{
			switch(scaleMode){
			case ScaleMode.ScaleAndCrop:
				GetComponent<Camera>().fieldOfView *= virtualAspectRatio/ currentAspectRatio;
				break;
			case ScaleMode.ScaleToFit:
				if(virtualAspectRatio <= currentAspectRatio){
					return;
				}
				GetComponent<Camera>().fieldOfView *= virtualAspectRatio/ currentAspectRatio;
				break;
			case ScaleMode.StretchToFill:
				GetComponent<Camera>().aspect = virtualAspectRatio;
				break;
			}
		}
		
		
		
	}
}
