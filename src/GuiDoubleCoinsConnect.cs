/*
 * Forwards Startcount to the parent object's GuiDoubleCoins to start its count-up.
 */
using UnityEngine;

public class GuiDoubleCoinsConnect : MonoBehaviour {

	private void Start () {
	
	}

	private void Update () {
	
	}

	public void Startcount(){
		transform.parent.GetComponent<GuiDoubleCoins> ().startCount ();
	}
}
