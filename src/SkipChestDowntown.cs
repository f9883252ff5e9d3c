/*
 * Trigger that, when the player enters, ends the current bonus as failed through continueGame on
 * the BonusController-tagged object, then destroys its own parent object.
 */
using UnityEngine;

public class SkipChestDowntown : MonoBehaviour {

	public SkipChestDowntown(){}

	void OnTriggerEnter(Collider other){
		if( other.gameObject.tag == "Player"){
			GameObject.FindGameObjectWithTag ("BonusController").GetComponent<ABonus>().continueGame (false);
			Destroy (this.gameObject.transform.parent.gameObject);
		}
	}

}
