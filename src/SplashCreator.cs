/*
 * Static helper that loads the "WaterSplash" prefab from Resources, places it at the player's x
 * and z at height 0, and destroys it after 3 seconds.
 */
using UnityEngine;

public class SplashCreator : MonoBehaviour {

    public static void InstantiateSplash()
    {
		Vector3 pos = Game.Instance.getPlayer ().transform.position;
		Vector3 newPos = new Vector3 (pos.x, 0, pos.z);
		GameObject obj = Instantiate (Resources.Load<GameObject>("WaterSplash"));
		obj.transform.position = newPos;
		Debug.Log ("Splash: " + obj);
		Destroy (obj, 3);
    }
}
