/*
 * Runs a collision pass over the registered UnscaledPhysicsObjects every m_TimeStep seconds of
 * unscaled time, so it keeps running when Time.timeScale is zero. Objects register themselves, and
 * Update does nothing until Init is called. Each pass gathers collisions from every object and
 * pulls BubbleController objects outside cameraBounds back inward. It then compares this pass's
 * collisions with the previous pass's to send enter, exit and stay messages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlbeTix.CrossPromotion
{

	public class UnscaledPhysicsController : MonoBehaviour
	{


		//Singleton
		private static UnscaledPhysicsController _Instance = null;
		/// <summary>
		/// Found lazily with FindObjectOfType on first access and cached; it stays null when no
		/// controller exists in the scene.
		/// </summary>
		public static UnscaledPhysicsController Instance {
			get{
				if (_Instance == null) {
					_Instance = FindObjectOfType<UnscaledPhysicsController> ();
				}
				return _Instance;
			}
		}

		/// <summary>
		/// Seconds between passes; with 0 a pass runs every frame.
		/// </summary>
		[SerializeField]
		private float m_TimeStep;

		private float m_ElapsedTime = 0;


		private List<UnscaledPhysicsObject> physicsObjects { get { return m_PhysicsObjects; } }

		private Bounds _cameraBounds;
		public Bounds cameraBounds { get { return _cameraBounds; } set { _cameraBounds = value; } }

		private List<UnscaledPhysicsObject> m_PhysicsObjects = new List<UnscaledPhysicsObject>();
		private List<UnscaledCollision> m_Collisions = new List<UnscaledCollision>();

		private bool m_Initialized = false;

		public void Init(){

			m_ElapsedTime = 0;
			m_Collisions = new List<UnscaledCollision>();

			m_Initialized = true;

		}

		void Update ()
		{

			if (m_Initialized == false) {
				return;
			}

			m_ElapsedTime += Time.unscaledDeltaTime;

			// Elapsed time resets to zero rather than subtracting the step, so time past the step
			// is dropped. With a step of 0.1 and a frame landing at 0.13, the next pass waits
			// another full 0.1.
			if (m_ElapsedTime >= m_TimeStep) {

				m_ElapsedTime = 0f;

				List<UnscaledCollision> currentCollisions = new List<UnscaledCollision>();

				foreach (UnscaledPhysicsObject physicsObject in physicsObjects) {

					if (physicsObject) {

						bool insideCameraBounds = false;
						insideCameraBounds = _cameraBounds.Contains (physicsObject.transform.position);


						List<UnscaledCollision> collisions = physicsObject.CheckCollision (physicsObjects);

						if (collisions.Count > 0) {
							foreach (var newCollision in collisions) {
								currentCollisions.Add (newCollision);
							}
						}


						if (insideCameraBounds == false) {

							BubbleController component = physicsObject.GetComponent<BubbleController> ();

							if (component) {

								// Adds -localPosition * 0.2 * x scale each pass, pointing back
								// toward the parent's origin. For example, localPosition (10,0,0)
								// at scale 1 adds (-2,0,0).
								component.velocity = component.velocity + - physicsObject.transform.localPosition * 0.2f * transform.lossyScale.x;


							}

						}


					}

				}

				// Enter means only in this pass, exit means only in the previous pass, and stay
				// means in both, as matched by List.Contains.
				List<UnscaledCollision> enterCollisions = currentCollisions.FindAll (col => !m_Collisions.Contains (col));
				List<UnscaledCollision> exitCollisions = m_Collisions.FindAll (col => !currentCollisions.Contains (col));
				List<UnscaledCollision> stayCollisions = m_Collisions.FindAll (col => currentCollisions.Contains (col));


				if (enterCollisions != null) {
					foreach (var collision in enterCollisions) {
						if (collision.thisObject) {
							collision.thisObject.SendUnscaledCollisionEnter (collision);
						}

					}
				}
				if (exitCollisions != null) {
					foreach (var collision in exitCollisions) {
						if (collision.thisObject) {
							collision.thisObject.SendUnscaledCollisionExit (collision);
						}

					}
				}
				if (stayCollisions != null && stayCollisions.Count > 0) {
					foreach (var collision in stayCollisions) {
						if (collision.thisObject) {
							collision.thisObject.SendUnscaledCollisionStay (collision);
						}

					}
				}

				// Stay plus enter become the stored set that the next pass compares against.
				stayCollisions.AddRange (enterCollisions);
				m_Collisions = stayCollisions;

			}

		}

		public void AddPhysicsObject (UnscaledPhysicsObject toAdd)
		{
			// Duplicates are ignored, since SetCollisionDisabled(false) can register an object
			// again.
			if (!physicsObjects.Contains (toAdd)) {
				physicsObjects.Add (toAdd);
			}
		}

		public void RemovePhysicsObject (UnscaledPhysicsObject toRemove)
		{
			physicsObjects.Remove (toRemove);
		}

		private void OnDrawGizmos(){

			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(_cameraBounds.center,_cameraBounds.size);
		}
	}

}
