/*
 * Moves a GameObject by its own decaying velocity using unscaled time and reports 2D contacts with
 * other objects registered in UnscaledPhysicsController. It registers in Start and unregisters in
 * OnDestroy or through SetCollisionDisabled(true). Once per step the controller calls
 * CheckCollision. For a circle collider, that call casts rays toward each nearby object's collider
 * and returns UnscaledCollision records. The controller then delivers enter, stay and exit through
 * the Send methods as SendMessage calls.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AlbeTix.CrossPromotion {

	public class UnscaledPhysicsObject : MonoBehaviour
	{

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		[SerializeField]private Vector3 m_Velocity;
		private Collider2D m_Collider;
		/// <summary>
		/// Cached once found; while no Collider2D exists, GetComponent runs again on every access.
		/// </summary>
		public Collider2D collider {
			get {
				
				if (m_Collider == null) {
					m_Collider = GetComponent<Collider2D>();
				}
				return m_Collider;
			} 
		}
		/// <summary>
		/// Null for non-circle colliders, which makes CheckCollision2D return an empty list.
		/// </summary>
		public CircleCollider2D circleCollider {
			get {
				if (collider != null) {
					return collider as CircleCollider2D; 
				}
				return null;
			}
		}
	 

		private void Awake () {
			m_Velocity = Vector3.zero;
		}

		void Start ()
		{

			m_Velocity = Vector3.zero;

			if (UnscaledPhysicsController.Instance) {
				UnscaledPhysicsController.Instance.AddPhysicsObject (this);
			}
		}

		void Update ()
		{
			UpdateUnscaledPhysics ();
		}

		private void UpdateUnscaledPhysics ()
		{
			// Damping v -= v*dt: at dt 0.02 the velocity keeps 98% each frame, and at dt 0.5 it
			// halves.
			m_Velocity += - m_Velocity * Time.unscaledDeltaTime;
			transform.position += m_Velocity * Time.unscaledDeltaTime;
		}

		private void OnDrawGizmos()
		{

			if (collider == null) {
				return;
			}

			if (collider is CircleCollider2D) {
				// Only the x scale is applied to the radius.
				var radius = circleCollider.radius* transform.lossyScale.x;

				Gizmos.DrawWireSphere (collider.transform.TransformPoint(collider.offset), radius);
			}else if(collider is BoxCollider2D){

				Gizmos.DrawWireCube(collider.transform.TransformPoint(collider.offset),transform.lossyScale);
			}
		}

		public void SetCollisionDisabled (bool value)
		{
			// A destroyed object tests false as a Unity object, so it is removed instead of
			// re-added.
			if (!value && this) {
				UnscaledPhysicsController.Instance.AddPhysicsObject (this);
			}else{
				UnscaledPhysicsController.Instance.RemovePhysicsObject (this);
			}
		}

		private void OnDestroy ()
		{
			if (UnscaledPhysicsController.Instance) {
				UnscaledPhysicsController.Instance.RemovePhysicsObject (this);
			}
		}

		public List<UnscaledCollision> CheckCollision2D (List<UnscaledPhysicsObject> allPhysicsObjects)
		{
			List<UnscaledCollision> collisions = new List<UnscaledCollision>();
			if (circleCollider != null) {

				Vector3 scaledColliderPosition = collider.transform.TransformPoint (collider.offset);
				float scaledColliderRadius = circleCollider.radius * transform.lossyScale.x;

				foreach (var physicsObj in allPhysicsObjects) {

					var otherCollider = physicsObj.collider;
					// Skips itself by comparing colliders.
					if (otherCollider != collider) {

						//To avoid looping raycast against all the colliders in scene
						//each physics object only checks against the colliders that are inside
						//each others bounds
						if (!collider.bounds.Intersects(otherCollider.bounds)) {
							if (!otherCollider.bounds.Contains (collider.transform.position)) { 
								continue;
							}
						}

						UnscaledPhysicsObject otherColliderObject = otherCollider.GetComponent<UnscaledPhysicsObject> ();
						if (otherColliderObject) {



							if (otherCollider is CircleCollider2D) {


								// Direction runs between transform positions, not collider
								// centres, and is normalized.
								Vector3 d = otherCollider.transform.position - transform.position;
								d = d.normalized;

								// Starts on the near edge of this circle away from the other
								// object and casts 2r, spanning the diameter; the mask limits hits
								// to the other collider's layer.
								Ray ray = new Ray (scaledColliderPosition - d * scaledColliderRadius, d);

								// Zero direction means both positions coincide; the contact is
								// then recorded at this position with the other's forward as
								// normal.
								if (ray.direction != Vector3.zero) { //when two items are in the same position and dividing by 0 length, direction would have NaN values

									RaycastHit2D[] rayCastHits = Physics2D.RaycastAll (ray.origin,ray.direction,scaledColliderRadius *2 , 1 << otherCollider.gameObject.layer);

									foreach (var hit in rayCastHits) {
										if (hit.collider == otherCollider) {
											// The object hit becomes thisObject, so controller
											// messages go to it and not to the checker.
											collisions.Add (new UnscaledCollision (hit.point,hit.normal, otherColliderObject,this));
											break;
										}
									}
								} else {
									collisions.Add (new UnscaledCollision (transform.position, otherCollider.transform.forward, otherColliderObject,this));
								}

							}else if(otherCollider is BoxCollider2D){

								// Boxes are probed right, then down, left and up, each ray
								// spanning the diameter, stopping at the first ray that hits the
								// box.
								Vector3 d = Vector3.right;

								Ray ray = new Ray (scaledColliderPosition - d * scaledColliderRadius, d);


								bool boxColliderHit = false;
								if (ray.direction != Vector3.zero) {
									for(int i = 0; i < 4 && boxColliderHit == false ; i++){

										RaycastHit2D[] rayCastHits = Physics2D.RaycastAll (ray.origin,ray.direction,scaledColliderRadius * 2,1 << otherCollider.gameObject.layer);
										foreach (var hit in rayCastHits) {
											if (hit.collider == otherCollider) {
												collisions.Add (new UnscaledCollision (hit.point,hit.normal, otherColliderObject,this));
												boxColliderHit = true;
												break;
											}
										}

										if(i == 0)
										{
											ray.direction = Vector3.down;
										}
										else if(i == 1)
										{
											ray.direction= Vector3.left;
										}
										else if(i == 2)
										{
											ray.direction = Vector3.up;
										}
										ray.origin = scaledColliderPosition - ray.direction * scaledColliderRadius;
									}
									// The bounds overlapped but no ray hit, so a contact is still
									// recorded at this position.
									if(boxColliderHit == false){
										collisions.Add (new UnscaledCollision (transform.position, otherCollider.transform.forward, otherColliderObject,this));
									}

								}else {
									collisions.Add (new UnscaledCollision (transform.position, otherCollider.transform.forward, otherColliderObject,this));
								}

							}else{
								// Other collider types count as a contact whenever the bounds test
								// passes.
								collisions.Add (new UnscaledCollision (transform.position, otherCollider.transform.forward, otherColliderObject,this));
							}

						}
					}
				}
			}

			return collisions;
		}

		public List<UnscaledCollision> CheckCollision(List<UnscaledPhysicsObject> allPhysicsObjects){

			return CheckCollision2D (allPhysicsObjects);
		}



		public void SendUnscaledCollisionEnter (UnscaledCollision collision)
		{
			// DontRequireReceiver lets objects without an OnUnscaledCollision handler receive
			// nothing without error.
			gameObject.SendMessage ("OnUnscaledCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}

		public void SendUnscaledCollisionStay (UnscaledCollision collision)
		{
			gameObject.SendMessage ("OnUnscaledCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
		}

		public void SendUnscaledCollisionExit (UnscaledCollision collision)
		{
			gameObject.SendMessage ("OnUnscaledCollisionExit", collision, SendMessageOptions.DontRequireReceiver);
		}
	}

}
