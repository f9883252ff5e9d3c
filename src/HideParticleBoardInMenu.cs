/*
 * At Start, when an object named "GuiBoardSelection2(Clone)" exists, deactivates the game object
 * of every particle system in this object's hierarchy.
 */
using UnityEngine;

public class HideParticleBoardInMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        if (GameObject.Find("GuiBoardSelection2(Clone)") != null)
        {
            ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].gameObject.SetActive(false);
            }
        }

        
	}
}
