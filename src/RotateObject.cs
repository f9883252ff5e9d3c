/*
 * Spins its transform each frame by adding direction times speed to a stored Euler angle, scaled
 * by Time.timeScale unless ignoreTimeScale is set. It can be paused and resumed. The static
 * helpers add it to an object at runtime, optionally starting paused.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{	
	[SerializeField] Vector3		direction;
	[SerializeField] float 			speed;
	[SerializeField] bool			ignoreTimeScale;
							
	Vector3							rotation;
	bool							stopRotation;
	

	public Vector3 Direction 
	{
		get 
		{
			return direction;
		}
		set 
		{
			direction = value;
		}
	}
	
	
	void Start()
	{
		// Starting from the current angles keeps the initial pose instead of snapping to zero.
		rotation = transform.localRotation.eulerAngles;
	}
	
	void Update()
	{
		if( stopRotation )
			return;
		
		updateRotation();
	}
	
	
	void updateRotation()
	{
		// The step is per frame, not per second: speed 2 along (0,1,0) adds 2 degrees of yaw each
		// frame at time scale 1.
		if( !ignoreTimeScale )
			rotation += direction * speed * Time.timeScale;
		else
			rotation += direction * speed;

		transform.localRotation = Quaternion.Euler( rotation );
	}

	public void continueRotation()
	{
		stopRotation = false;		
	}

	public void stopRotate()
	{
		stopRotation = true;
	}




	public static void AddComponentInObject( GameObject obj, float speed, Vector3 direction, bool ignoreTimeScale)
	{
		getAddComponentInObject( obj, speed, direction, ignoreTimeScale);
	}



	static private RotateObject getAddComponentInObject(GameObject obj, float speed, Vector3 direction, bool ignoreTimeScale)
	{
		RotateObject r = obj.AddComponent<RotateObject>();
		r.speed = speed;
		r.direction = direction;
		r.ignoreTimeScale = ignoreTimeScale;
		return r;
	}

	public static void AddComponentInObject( GameObject obj, float speed, Vector3 direction, bool ignoreTimeScale, bool autoRotate)
	{
		RotateObject r = getAddComponentInObject( obj, speed, direction, ignoreTimeScale);
		r.stopRotation = !autoRotate;
	}
}
