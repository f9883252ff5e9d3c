using UnityEngine;

using DebugWrapper;

public class testCharacter : MonoBehaviour {
// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// deltaTime scaling keeps speed at one unit per second, whatever the frame rate.
		transform.position = transform.position + Vector3.forward * Time.deltaTime;
	}
}
