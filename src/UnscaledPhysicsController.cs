/*
 * Runs a custom collision pass at _timeStep intervals of unscaled time, so it keeps working with
 * timeScale at zero. Each pass gathers contacts from every registered object and compares them
 * with the previous pass to send enter, exit and stay messages. It also pulls bubbles outside
 * cameraBounds back inward. Nothing runs until Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnscaledPhysicsController : MonoBehaviour
{
	private static UnscaledPhysicsController _instance;

	[SerializeField]
	private float _timeStep;

	private float _elapsedTime = 0;
	private List<UnscaledPhysicsObject> _physicsObjects;

	
	private List<UnscaledCollision> _collisions;
	
	
	private Bounds _cameraBounds;

	private bool _initialized;
	
	/// <summary>
	/// Found with FindObjectOfType on first use and cached.
	/// </summary>
	public static UnscaledPhysicsController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UnscaledPhysicsController> ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Created lazily, so objects can register before Init.
	/// </summary>
	private List<UnscaledPhysicsObject> physicsObjects {
		get {
			if(_physicsObjects == null)
			{
				_physicsObjects = new List<UnscaledPhysicsObject>();
			}
			
			return _physicsObjects;
		}
	}

	public Bounds cameraBounds
	{
		get
		{
			return _cameraBounds;
		}
		set
		{
			_cameraBounds = value;
		}
	}
	
	public void Init()
	{
		_elapsedTime = 0;
		_collisions = new List<UnscaledCollision> ();
		_initialized = true;
	}

	void Update()
	{
		if(!_initialized)
			return;

		_elapsedTime += Time.unscaledDeltaTime;
		
		
		// Reset to zero rather than reduced, so leftover time is dropped and at most one pass runs
		// per frame.
		if (_elapsedTime >= _timeStep) {
			
			_elapsedTime = 0;
			
			
			List<UnscaledCollision> currentCollisions = new List<UnscaledCollision> ();
			
			foreach (var physObject in physicsObjects) {
				
				if (physObject) {


					bool isInBounds = false;
					if(physObject.Is3D)
					{
						isInBounds = _cameraBounds.Contains(physObject.transform.position);
					}
					else
					{
						isInBounds = _cameraBounds.Contains(physObject.transform.position);
					}


					List<UnscaledCollision> tmpCurrentCollisions = physObject.CheckCollision (physicsObjects);
					
					if (tmpCurrentCollisions.Count > 0) {
						foreach (var col in tmpCurrentCollisions) {
							currentCollisions.Add (col);
						}
					}
					
					if(!isInBounds)
					{
						BubbleController bubble = physObject.GetComponent<BubbleController>();
						
						if(bubble)
						{
							// Pushes the bubble against its local offset, at 0.2 times that offset
							// scaled by this object's lossy x.
							bubble._velocity += -physObject.transform.localPosition * 0.2f * transform.lossyScale.x;
						}
					}
				}
				
			}
			

			//collisions that are currently happening but did not previously happen - OnCollisionEnter
			List<UnscaledCollision> currentEnteredCollisions = currentCollisions.FindAll (
				col => !_collisions.Contains (col)
				);
			
			
			List<UnscaledCollision> currentExitedCollisions = _collisions.FindAll (
				col => !currentCollisions.Contains (col)
				);
			
			// Taken from the old list, so a continuing contact keeps its first instance and its
			// collisionTime counts from when contact began.
			List<UnscaledCollision> currentStayedCollisions = _collisions.FindAll (
				col => currentCollisions.Contains(col)
				);
			
			//send messages
			if (currentEnteredCollisions != null) {
				foreach (var collision in currentEnteredCollisions) {
					if (collision.thisObject) {
						collision.thisObject.SendUnscaledCollisionEnter (collision);
					}					
				}				
			}
			
			if (currentExitedCollisions != null) {
				foreach (var collision in currentExitedCollisions) {
					if (collision.thisObject) {
						collision.thisObject.SendUnscaledCollisionExit (collision);
					}					
				}				
			}
			
			if (currentStayedCollisions != null && currentStayedCollisions.Count > 0) {
				foreach (var collision in currentStayedCollisions) {
					
					if (collision.thisObject) {
						collision.thisObject.SendUnscaledCollisionStay (collision);						
					}
				}				
			}
			
			//the entered ones are now considered "stayed" and so added to the stayed list
			currentStayedCollisions.AddRange (currentEnteredCollisions);
			
			// The next pass compares against stayed plus entered contacts; exited ones drop out.
			_collisions = currentStayedCollisions;
		}
	}

	public void AddPhysicsObject(UnscaledPhysicsObject toAdd)
	{
		// A duplicate registration is ignored.
		if(!physicsObjects.Contains(toAdd))
		{
			physicsObjects.Add(toAdd);
		}
	}

	public void RemovePhysicsObject(UnscaledPhysicsObject toRemove)
	{
		physicsObjects.Remove(toRemove);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(cameraBounds.center, cameraBounds.size);
	}
}
