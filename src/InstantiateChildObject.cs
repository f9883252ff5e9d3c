/*
 * After the configured delay from Start, spawns one copy of the prefab and parents it under this
 * object, either with the prefab's own transform values or at the set position and Euler rotation.
 */
using UnityEngine;

public class InstantiateChildObject : MonoBehaviour
{
	[SerializeField]
	[Tooltip("objeto a instanciar")]
	GameObject obj;

	[Tooltip("Tiempo a para instanciar")][SerializeField]
	float timeInstantiate;
	[SerializeField]
	Vector3 positionInstantiate;
	[SerializeField]
	Vector3 rotationInstantiate;
	[SerializeField]
	[Tooltip("Tomar position rotation del objeto original")]
	bool transformOriginal = true;
	void Start ()
	{
		if (obj != null) {
			// Invoke finds the method by its string name, so renaming instantiateObject stops the
			// spawn without a compile error; nothing spawns while obj is unset.
			Invoke("instantiateObject", timeInstantiate);
		}
	}
	
	private void instantiateObject(){
		if (transformOriginal) {
			GameObject scrapObj =  Instantiate (obj);			
			scrapObj.transform.parent = this.transform;
		} else {
			GameObject scrapObj =  Instantiate (obj, positionInstantiate ,Quaternion.Euler(rotationInstantiate));	

			scrapObj.transform.parent = this.transform;
		}
	}
}
