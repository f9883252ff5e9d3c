/*
 * Tutorial trigger zone. When the player enters, it finds the tutorial GUI once, can freeze time,
 * and sets the GUI's state; when the player exits, it can disable or destroy that GUI, as its
 * serialized flags choose.
 */
using UnityEngine;

public class TutorialTriggerBonus : MonoBehaviour {
	[SerializeField] private eTutorialBonusState _state;
	[SerializeField] private bool stopTimeEnter = false;
	[SerializeField] private bool destroyGui = false;
	[SerializeField] private bool disableGui = false;

	private GuiTutorialBonusStage guiTutorial;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if (guiTutorial == null) {
				// Looked up by name on the first entry and then cached; OnTriggerExit relies on an
				// earlier entry having set it.
				this.guiTutorial = GameObject.Find ("GuiTutorialBonusStage(Clone)").GetComponent<GuiTutorialBonusStage> ();
			}
			// Freeze the game
			if (stopTimeEnter) {
				Time.timeScale = 0.000001f;
			}
			guiTutorial.setState (_state);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			if(disableGui){
				guiTutorial.disableGui ();
			}
			if(destroyGui){
				Destroy(this.guiTutorial.gameObject);
			}
		}
	}
}
