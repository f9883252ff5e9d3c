/*
 * At Start, reparents this object under the scene object named "Chest.001" and moves it to that
 * object's origin with no local rotation.
 */
using UnityEngine;

public class EstelaJetpackInitializer : MonoBehaviour {

	// Use this for initialization
	void Start () {

        GameObject item = GameObject.Find("Chest.001");
        this.transform.parent = item.transform;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;
	}

	void Update () {
	
	}
}
