/*
 * Turns the first touch into press, drag and release events for ad bubbles once Init has run. A
 * press is hit-tested with 3D raycasts or a 2D point overlap, depending on the mode read from
 * CrossPromotionController. A press that hits an AdBubbleEventHandler is remembered in
 * _lastClickedGO and forwarded to it; otherwise the controller is told of a background touch.
 * Drags move a hidden blocking collider with the finger. A release fires a click only for an
 * undragged press that ends over the same collider.
 */
using UnityEngine;

public class AdBubbleUIController : MonoBehaviour
{
	/// <summary>
	/// Compared with the touch's per-frame deltaPosition, which Unity gives in screen pixels, so
	/// 0.1 makes any real movement count as a drag.
	/// </summary>
	[SerializeField]
	private float moveThreshold = 0.1f;
	private bool _is3D = true;
	private Camera guiCamera;

	/// <summary>
	/// Cleared on each press and set on the first drag frame; it stays set until the next press, so
	/// any drag suppresses the click.
	/// </summary>
	private bool moved;
	private GameObject _lastClickedGO;

	private bool _initialized;
	private GameObject _blockingCollider;
	private Vector2 _lastMousePosition; 

	/// <summary>
	/// Update does nothing until this runs, and it needs a CrossPromotionController on the same
	/// object to supply the mode and camera.
	/// </summary>
	public void Init()
	{
		_is3D = GetComponent<CrossPromotionController>().Is3D;
		guiCamera = GetComponent<CrossPromotionController>().guiCamera;
		_initialized = true;
		_blockingCollider = new GameObject ();
		_blockingCollider.transform.parent = this.transform;
		// The child sits one local unit forward on this object's layer, with a 1x1 collider for
		// the current mode, and starts inactive.
		_blockingCollider.transform.localPosition = Vector3.zero + Vector3.forward*1.0f;
		_blockingCollider.layer = this.gameObject.layer;

		if (_is3D) 
		{
			BoxCollider collider = _blockingCollider.AddComponent<BoxCollider> ();
			collider.size = new Vector3 (1, 1, 0.1f);
		}
		else
		{
			BoxCollider2D collider = _blockingCollider.AddComponent<BoxCollider2D> ();
			collider.size = new Vector2 (1, 1);
		}
			
		_blockingCollider.SetActive (false);
	}



	void Update ()
	{
		if (_initialized) 
		{
			ReadTouch ();
		}
	}



	void OnPointerDown (Vector2 position)
	{
		if (_is3D) 
		{

			// Each UnscaledPhysicsObject's collider is tested alone. The first hit carrying an
			// AdBubbleEventHandler takes the press and returns, so ties follow FindObjectsOfType
			// order.
			Ray ray = guiCamera.ScreenPointToRay (position);
			RaycastHit hit;
			var blockPos = guiCamera.ScreenToWorldPoint(position);
			blockPos.z = transform.position.z;
			UnscaledPhysicsObject[] colliders = FindObjectsOfType<UnscaledPhysicsObject>(); 

			foreach (UnscaledPhysicsObject b in colliders)
			{
				Collider collider = b.GetComponent<Collider> ();
				if (collider)
				{
					if (collider.Raycast (ray, out hit, Mathf.Infinity)) 
					{
						if (hit.collider) 
						{
							_lastClickedGO = hit.collider.gameObject;
							moved = false;
							AdBubbleEventHandler eventHandler = hit.collider.GetComponent<AdBubbleEventHandler> ();
							if (eventHandler) 
							{	
								// Only x and y follow the hit point, and the blocking collider
								// keeps its own depth.
								_blockingCollider.transform.position = new Vector3 (hit.point.x, hit.point.y, _blockingCollider.transform.position.z);
								_blockingCollider.SetActive (true);	
								eventHandler.OnPointerDown ();

                                return;
							}
						}
					}
				}
			}
		}
		else
		{
			Vector3 p1 = guiCamera.ScreenToWorldPoint (position);
			Vector2 p2 = new Vector2 (p1.x, p1.y);
			// OverlapPoint yields one collider at the point, so overlapping 2D bubbles give a
			// single candidate.
			Collider2D hit = Physics2D.OverlapPoint (p2);
			if (hit) {
				_lastClickedGO = hit.gameObject;
				moved = false;
				AdBubbleEventHandler eventHandler = hit.GetComponent<AdBubbleEventHandler> ();
				{
					if (eventHandler) {
						eventHandler.OnPointerDown ();
                        return;
					}
				}
			}
		}


        // Reached when no handler claimed the press, including when a hit object lacked one.
        CrossPromotionController cc = GetComponent<CrossPromotionController>();
        cc.OnBackgroundTouch();
    }



	void OnPointerHold (Vector2 position, Vector2 deltaPosition)
	{
		if (_lastClickedGO == null) 
		{
			return;
		}
			
		// Stationary touches report zero delta, so they never count as a drag.
		if (deltaPosition.magnitude >= moveThreshold) 
		{
			moved = true;

			AdBubbleEventHandler eventHandler = _lastClickedGO.GetComponent<AdBubbleEventHandler> ();
			if(eventHandler)
			{
				// A z of 1 gives the world point one unit in front of the camera under the finger.
				Vector3 realWorldPos = guiCamera.ScreenToWorldPoint (new Vector3(position.x, position.y, 1.0f));
				_blockingCollider.transform.position = new Vector3 (realWorldPos.x, realWorldPos.y, _blockingCollider.transform.position.z);
				eventHandler.OnPointerHold (realWorldPos);
			}
		}
	}



	void OnPointerUp (Vector2 position)
	{
		_blockingCollider.SetActive (false);
		if (_lastClickedGO) 
		{
			AdBubbleEventHandler eventHandler = _lastClickedGO.GetComponent<AdBubbleEventHandler> ();

			if (eventHandler) 
			{
				// In 3D the ray is retested against the pressed collider. In 2D all colliders
				// under the point are searched for it.
				if (!moved) 
				{
					if (_is3D) 
					{
						Ray ray = guiCamera.ScreenPointToRay (position);

						RaycastHit hit;
						if (_lastClickedGO.GetComponent<Collider> ().Raycast (ray, out hit, Mathf.Infinity)) 
						{
							eventHandler.OnClick ();
						}
							
					}
					else
					{								
						Vector3 p1 = guiCamera.ScreenToWorldPoint (position);
						Vector2 p2 = new Vector2 (p1.x, p1.y);
						Collider2D[] hit = Physics2D.OverlapPointAll (p2);
						foreach (Collider2D cur_collider in hit)
						{
							if (cur_collider == _lastClickedGO.GetComponent<Collider2D>())
							{
								eventHandler.OnClick ();
								break;
							}
						}	
					}
				}

				eventHandler.OnPointerUp ();
				_lastClickedGO = null;
                return;
			}
		}

        // Also reached when the pressed object has no handler, and in that case _lastClickedGO is
        // left as it was.
        CrossPromotionController cc = GetComponent<CrossPromotionController>();
        cc.OnBackgroundRelease();
    }



	void ReadTouch()
	{
		// Only touches[0] is read: Began maps to down, Ended or Canceled to up, and Moved or
		// Stationary to hold.
		if (Input.touches.Length > 0) 
		{
			Touch touch = Input.touches[0];

			if (touch.phase == TouchPhase.Began)
			{
				OnPointerDown (touch.position);
			} 
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				OnPointerUp (touch.position);
			} 
			else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				OnPointerHold (touch.position, touch.deltaPosition);
			}
		}
	}
}
