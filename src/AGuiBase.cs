/*
 * Base for GUI behaviours: each frame, Update polls input, and releasing Escape calls the
 * subclass's Cancel.
 */
using UnityEngine;

public abstract class AGuiBase : MonoBehaviour
{

	protected virtual void Start()
	{

	}
		
	protected virtual void Update()
	{
		leerTouch();
	}
		
	protected abstract void  CheckInput(GameObject go);
	
	protected virtual void leerTouch()
	{

		if (Input.GetKeyUp(KeyCode.Escape))
			Cancel();

	}
		
	protected abstract void Cancel();


}
