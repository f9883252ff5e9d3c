using UnityEngine;

using DebugWrapper;

public class testCharacterRV : MonoBehaviour {
// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves via the rigidbody instead of the transform, one unit per second along +Z.
		rigidbody.MovePosition(rigidbody.position + Vector3.forward * Time.deltaTime);
	}
}
