/*
 * Holds one contact found by UnscaledPhysicsObject.CheckCollision2D: hit point, normal, the object
 * hit (thisObject) and the object that ran the check (otherObject).
 */
using UnityEngine;

namespace AlbeTix.CrossPromotion
{


	public class UnscaledCollision
	{
		public UnscaledPhysicsObject thisObject;
		public UnscaledPhysicsObject otherObject;
		public Vector3 point;
		public Vector3 normal;


		public UnscaledCollision (Vector3 point,Vector3 normal ,UnscaledPhysicsObject thisObject,UnscaledPhysicsObject otherObject)
		{
			this.point = point;
			this.normal = normal;
			this.thisObject = thisObject;
			this.otherObject = otherObject;


		}





	}

}
