/*
 * Spawns ad bubbles at a chosen edge or corner of an orthographic GUI camera's view and keeps that
 * layout in step with the camera's aspect ratio. Start finds a camera, scales this object to the
 * camera's orthographic size, builds four border colliders and a bounds box, then waits for
 * CrossPromotionManager to initialize before asking for the first ad. Each ad arrives in
 * onNextAdReady, which instantiates a bubble just outside the dock point and slides it in with
 * DockBubble. The _isDocking flag blocks new requests until that slide ends. activeBubbleCount
 * drives the background fade and the manager's bubble-mode flag, and a repeating coroutine
 * refreshes the pending-ad number on the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlbeTix.IxviRo.CrossPromotion;

public class CrossPromotionController : MonoBehaviour {

	#region Private Members

	/// <summary>
	/// Chooses which edge or corner of cameraBounds GetDockPosition and GetDockOffset use; there is
	/// no centre member.
	/// </summary>
	enum DockPosition {TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	/// <summary>
	/// Its orthographic size and aspect define the bounds, borders and scale. When left empty,
	/// Start looks it up by cameraName and then falls back to any camera.
	/// </summary>
	[SerializeField]
	private Camera _guiCamera;
	
	[SerializeField]
	private string cameraName;
	
	[SerializeField]
	private DockPosition dockPosition;
	
	/// <summary>
	/// Selects the 3D or 2D bubble prefab in onNextAdReady, and BoxCollider or BoxCollider2D on the
	/// borders.
	/// </summary>
	[SerializeField]
	private bool is3D = true;

	[HideInInspector]
	[SerializeField]
	private GameObject bubblePrefab;
	
	[HideInInspector]
	[SerializeField]
	private GameObject bubblePrefab2D;

	[HideInInspector]
	[SerializeField]
	private TextMesh popUp;

	[HideInInspector]
	[SerializeField]
	private GameObject background;

	/// <summary>
	/// When true, the manager's ad sequence is restarted in both Start and OnEnable.
	/// </summary>
	[SerializeField]
	private bool resetAdList = true;

	[SerializeField]
	private bool showPopup = true;

	[HideInInspector]
	private bool resetOnEnable = true;

	/// <summary>
	/// Aspect seen last; Update compares it with the camera's current aspect to detect a resize.
	/// </summary>
	private float _aspect;

	/// <summary>
	/// True while DockBubble runs; GetNextAd and onNextAdReady return early while it is set.
	/// </summary>
	private bool _isDocking;
	/// <summary>
	/// Cleared once the first bubble has docked, so only that bubble gets the automatic OnClick.
	/// </summary>
	private bool _firstBubble;

	private CrossPromotionManager.GetNextAdDelegate getNextAdDelegate;

	/// <summary>
	/// Most recently spawned bubble; Update keeps it on the dock point while its docked flag is
	/// still set.
	/// </summary>
	private BubbleController _lastBubble;

	private List<BubbleController>	_activeBubbles;

	/// <summary>
	/// World-space box covering the camera view, shifted down by boundOffset;
	/// UnscaledPhysicsController gets a copy of it.
	/// </summary>
	private Bounds cameraBounds;

	/// <summary>
	/// Holds exactly four objects in the order Left, Up, Right, Down, and AdjustBorders relies on
	/// that index order.
	/// </summary>
	private GameObject[] borders;

	private int _bubbleCount;
	private int _activeBubbleCount;

	[SerializeField]
	private float backgroundAlpha = 0.6f;

	/// <summary>
	/// Moves the bounds down by this amount and shrinks their height by twice its absolute value.
	/// </summary>
	[SerializeField]
	private float boundOffset;

	#endregion

	#region Properties

	public bool Is3D { get { return is3D; }  }

	public List<BubbleController> activeBubbles
	{
		get { return _activeBubbles; }
		set { _activeBubbles = value; }
	}

	public int activeBubbleCount
	{
		get { return _activeBubbleCount; }
		// Every change, including each decrement in OnBackgroundTouch, reruns UpdateBackground.
		set { _activeBubbleCount = value; UpdateBackground();}
	}

	public int bubbleCount
	{
		get { return _bubbleCount; }
		set { _bubbleCount = value; }
	}

	public Camera guiCamera
	{
		get { return _guiCamera; }
	}

	#endregion

	// Use this for initialization
	void Start () {

		// Tries the object named cameraName first, then scans all cameras and stops at the first
		// orthographic one; if none is orthographic, the last camera in the array is kept.
		if(!_guiCamera)
		{
			GameObject newCam = GameObject.Find(cameraName);
			if(newCam)
			{
				_guiCamera = newCam.GetComponent<Camera>();
			}

			if(!_guiCamera)
			{
				Camera[] allCameras = FindObjectsOfType<Camera>();
				foreach(var cam in allCameras)
				{
					_guiCamera = cam;
					if(cam.isOrthoGraphic)
						break;
				}
			}
		}

		_isDocking = false;
		_firstBubble = true;

		_aspect = _guiCamera.aspect;

		_bubbleCount = 0;
		// Set through the property so UpdateBackground runs and clears the manager's bubble mode
		// at startup.
		activeBubbleCount = 0;

		_activeBubbles = new List<BubbleController>();

		// World scale grows with orthographic size, reaching 1 at size 5. Dividing by lossyScale
		// cancels the parents' scale when this object's own scale starts at one: size 10 under a
		// parent scaled 2 gives local 1 and world 2.
		Vector3 newScale = Vector3.one * (_guiCamera.orthographicSize / 5f);

		newScale.x /= transform.lossyScale.x;
		newScale.y /= transform.lossyScale.y;
		newScale.z /= transform.lossyScale.z;

		transform.localScale = newScale;
		
		if(resetAdList)
		{
			CrossPromotionManager.GetInstance().RestartAdSequence();
		}
		
		// Borders must exist before AdjustBorders places them, and cameraBounds must be built
		// before AdjustCameraBounds hands it on. AdjustDocks reads those bounds, so it runs last.
		SpawnBorders();
		AdjustBorders();
		CreateCameraBounds();
		AdjustCameraBounds();

		getNextAdDelegate = onNextAdReady;

		StartCoroutine(GetFirstAd());

		UnscaledPhysicsController.instance.Init();

		GetComponentInChildren<AdBubbleUIController>().Init();

		// Refreshes the popup every two real-time seconds.
		StartCoroutine(CheckPopupRoutine(2f));
		
		AdjustDocks();
	}

	/// <summary>
	/// OnEnable runs before Start on the first activation, so the sequence is restarted twice then.
	/// </summary>
	void OnEnable()
	{
		if(resetAdList)
		{
			CrossPromotionManager.GetInstance().RestartAdSequence();
		}
	}

	// Update is called once per frame
	void Update () {

		// Exact comparison, so any aspect change reruns the layout.
		if(_aspect != _guiCamera.aspect)
		{
			AdjustCameraBounds();
			if(_lastBubble && _lastBubble.docked == true) {
				// The bubble is a child of this transform, so the world dock point is converted to
				// local space.
				_lastBubble.transform.localPosition = transform.InverseTransformPoint(GetDockPosition());
			}
	
			_aspect = _guiCamera.aspect;
			AdjustDocks();
			AdjustBorders();


		}
		
	}

	private int lastFadeState;
	/// <summary>
	/// With zero or fewer bubbles, fades the background out over one second and clears bubble mode.
	/// Otherwise it enables the background collider and fades in to backgroundAlpha. A fade starts
	/// only when isActive disagrees, so repeated count changes don't restart it.
	/// </summary>
	private void UpdateBackground()
	{

		if(_activeBubbleCount <= 0)
		{
			if(background.GetComponent<BackgroundController>().isActive)
			{
				background.GetComponent<BackgroundController>().FadeOut(1f);
			}

			CrossPromotionManager.GetInstance().isInBubbleMode = false;
		}
		else
		{
			if(!background.GetComponent<BackgroundController>().isActive)
			{
				background.collider.enabled = true;
				background.GetComponent<BackgroundController>().FadeIn(1f, backgroundAlpha);
			}

			CrossPromotionManager.GetInstance().isInBubbleMode = true;
		}
		
	}

	/// <summary>
	/// Each bubble fades over one second and decrements the count, so the background fades out once
	/// the count reaches zero. The list is cleared only after the loop because it can't change
	/// during foreach.
	/// </summary>
	public void OnBackgroundTouch()
	{
		foreach(var bc in _activeBubbles)
		{
			bc.FadeDestroy(1f);
			activeBubbleCount--;
		}

		_activeBubbles.Clear();
	}

	public void OnBackgroundRelease()
	{
		StartCoroutine(DisableBackgroundCollider());
	}

	/// <summary>
	/// Waits for the end of the current frame before disabling the collider that UpdateBackground
	/// enabled.
	/// </summary>
	private IEnumerator DisableBackgroundCollider()
	{
		yield return new WaitForEndOfFrame();
		background.collider.enabled = false;
	}

	/// <summary>
	/// Size is 2·size·aspect wide by 2·size − 2·|boundOffset| high. Size 5, aspect 1.5 and offset 1
	/// give 15 by 8. The background is scaled to the half-extents, divided by lossy scale.
	/// </summary>
	private void CreateCameraBounds()
	{
		Vector3 guiPosition = guiCamera.transform.position - Vector3.up * boundOffset;
		guiPosition.z = transform.position.z;
		cameraBounds = new Bounds( guiPosition, new Vector3(guiCamera.orthographicSize * guiCamera.aspect * 2, guiCamera.orthographicSize *2 - Mathf.Abs(boundOffset) * 2));

		background.transform.localScale = new Vector3(guiCamera.orthographicSize* guiCamera.aspect/transform.lossyScale.x, guiCamera.orthographicSize/transform.lossyScale.y, 1);
	}

	/// <summary>
	/// Bounds is a struct, so the physics controller holds its own copy, and this must be pushed
	/// again on every aspect change.
	/// </summary>
	private void AdjustCameraBounds()
	{
		Vector3 guiPosition = guiCamera.transform.position - Vector3.up * boundOffset;
		guiPosition.z = transform.position.z;
		cameraBounds.center = guiPosition;
		cameraBounds.size = new Vector3(guiCamera.orthographicSize * guiCamera.aspect * 2, guiCamera.orthographicSize *2 - Mathf.Abs(boundOffset) * 2, 1);
		
		UnscaledPhysicsController.instance.cameraBounds = cameraBounds;

		background.transform.localScale = new Vector3(guiCamera.orthographicSize* guiCamera.aspect/transform.lossyScale.x, guiCamera.orthographicSize/transform.lossyScale.y, 1);
	}

	
	/// <summary>
	/// Puts the popup on the dock point, one unit less in z than this object.
	/// </summary>
	private void AdjustDocks()
	{	
		Vector3 newPosition = GetDockPosition();

		newPosition.z = transform.position.z - 1;
		popUp.gameObject.transform.position = newPosition;
	}
	
	/// <summary>
	/// Each border box is the full view size and is pushed out by half its size plus the
	/// half-extent, so its inner face meets the view edge. Size 5, aspect 1.5 and offset 0 centre
	/// the left border 15 units left of origin.
	/// </summary>
	private void AdjustBorders()
	{
		float extraX = _guiCamera.orthographicSize * _guiCamera.aspect;
		float extraY = _guiCamera.orthographicSize - Mathf.Abs(boundOffset);


		Vector3 scale = Vector3.one;
		scale.x = extraX * 2;
		scale.y = extraY * 2;

		for(int i = 0; i < 4; i++)
		{
			Transform parent = borders[i].transform.parent;

			// Detaching first makes localScale act as world scale; the parent is restored
			// afterwards.
			borders[i].transform.parent = null;
			borders[i].transform.localScale = scale;
			borders[i].transform.parent = parent;
		}

		Vector3 origin = transform.position - Vector3.up * boundOffset;

		borders[0].transform.position = origin + Vector3.left *(borders[0].transform.lossyScale.x/2 +  extraX);
		borders[1].transform.position = origin + Vector3.up *(borders[1].transform.lossyScale.y/2 + extraY);
		borders[2].transform.position = origin + Vector3.right *(borders[2].transform.lossyScale.x/2 + extraX);
		borders[3].transform.position = origin + Vector3.down *(borders[3].transform.lossyScale.y/2 + extraY);
	}
	
	/// <summary>
	/// Creates a new "Borders" child on each call and gives each border a collider and an
	/// UnscaledPhysicsObject matching is3D.
	/// </summary>
	private void SpawnBorders()
	{

		GameObject parent = new GameObject();
		parent.name = "Borders";

		parent.transform.parent = transform;
		parent.transform.localPosition = Vector3.zero;

		if(borders != null)
		{
			foreach(var g in borders)
			{
				Destroy(g);
			}
		}

		borders = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			borders[i] = new GameObject();
			borders[i].transform.parent = parent.transform;

			if(is3D)
			{
				borders[i].AddComponent<BoxCollider>();
			}
			else
			{
				borders[i].AddComponent<BoxCollider2D>();
			}

			var unscaledPhysics = borders[i].AddComponent<UnscaledPhysicsObject>();
			unscaledPhysics.Is3D = is3D;
		}

		borders[0].name = "Left";
		borders[1].name = "Up";
		borders[2].name = "Right";
		borders[3].name = "Down";
	}

	private IEnumerator GetFirstAd()
	{
		while(!CrossPromotionManager.GetInstance().IsInitialized)
			yield return null;

		CrossPromotionManager.GetInstance().GetNextAd(getNextAdDelegate);
	}

	/// <summary>
	/// A request made while docking is dropped, not queued.
	/// </summary>
	public void GetNextAd()
	{
		if(_isDocking)
			return;
		
		CrossPromotionManager.GetInstance().GetNextAd(getNextAdDelegate);
	}

	/// <summary>
	/// The delay runs on unscaled time, so it elapses even when timeScale is zero.
	/// </summary>
	public void GetNextAd(float time)
	{
		StartCoroutine(WaitRealSeconds(time, "GetNextAd"));
	}

	/// <summary>
	/// Adds up unscaledDeltaTime each frame, then calls the named method through Invoke; an empty
	/// name calls nothing.
	/// </summary>
	private IEnumerator WaitRealSeconds(float seconds, string invokeOnFinish = "")
	{
		float elapsedTime = 0f;

		while(elapsedTime < seconds)
		{
			elapsedTime += Time.unscaledDeltaTime;
			yield return null;
		}

		if(invokeOnFinish != string.Empty)
		{
			Invoke(invokeOnFinish, 0f);
		}
	}

	/// <summary>
	/// Resetting elapsedTime to zero drops any overshoot, so the interval drifts slightly later
	/// each cycle.
	/// </summary>
	private IEnumerator CheckPopupRoutine(float checkTime)
	{
		float elapsedTime = 0f;

		while(true)
		{
			elapsedTime += Time.unscaledDeltaTime;

			if(elapsedTime >= checkTime)
			{
				elapsedTime = 0f;
				CheckPopup();
			}

			yield return null;
		}
	}

	public void CheckPopup()
	{
		if(showPopup)
		{
			// Five ads downloaded with two bubbles gives 2. Zero or less hides the popup; "n0"
			// formats with no decimals.
			int count = CrossPromotionManager.GetInstance().AdsDownloaded - _bubbleCount - 1;

			if(count > 1)
			{
				popUp.gameObject.SetActive(true);
				popUp.text =  count.ToString("n0");
			}
			else if(count < 1)
			{
				popUp.gameObject.SetActive(false);
			}
			else
			{
				popUp.gameObject.SetActive(true);
				popUp.text = count.ToString("n0");
			}
		}
	}

	/// <summary>
	/// Unit step from the view centre toward the dock edge, diagonal for corners, scaled by
	/// lossyScale.y. The default matches TopRight.
	/// </summary>
	private Vector3 GetDockOffset()
	{
		Vector3 offset;

		switch(dockPosition)
		{
		case DockPosition.TopLeft:
			offset = Vector3.up + Vector3.left;
			break;
		case DockPosition.TopCenter:
			offset = Vector3.up;
			break;
		case DockPosition.TopRight:
			offset = Vector3.up + Vector3.right;
			break;
		case DockPosition.MiddleLeft:
			offset = Vector3.left;
			break;
		case DockPosition.MiddleRight:
			offset = Vector3.right;
			break;
		case DockPosition.BottomLeft:
			offset = Vector3.down + Vector3.left;
			break;
		case DockPosition.BottomCenter:
			offset = Vector3.down;
			break;
		case DockPosition.BottomRight:
			offset = Vector3.down + Vector3.right;
			break;
		default:
			offset = Vector3.up + Vector3.right;
			break;
		}

		return offset * transform.lossyScale.y;
	}

	/// <summary>
	/// Takes the chosen corner or edge of cameraBounds at this object's z, then steps half the
	/// offset back inward. For TopRight at lossy scale 2, that is 1 left and 1 down from the
	/// corner.
	/// </summary>
	private Vector3 GetDockPosition()
	{

		Vector3 position;
		switch(dockPosition)
		{
		case DockPosition.TopLeft:
			position = new Vector3(cameraBounds.min.x, cameraBounds.max.y, transform.position.z);
			break;
		case DockPosition.TopCenter:
			position = new Vector3(cameraBounds.center.x, cameraBounds.max.y, transform.position.z);
			break;
		case DockPosition.TopRight:
			position = new Vector3(cameraBounds.max.x, cameraBounds.max.y, transform.position.z);
			break;
		case DockPosition.MiddleLeft:
			position = new Vector3(cameraBounds.min.x, cameraBounds.center.y, transform.position.z);
			break;
		case DockPosition.MiddleRight:
			position = new Vector3(cameraBounds.max.x, cameraBounds.center.y, transform.position.z);
			break;
		case DockPosition.BottomLeft:
			position = new Vector3(cameraBounds.min.x, cameraBounds.min.y, transform.position.z);
			break;
		case DockPosition.BottomCenter:
			position = new Vector3(cameraBounds.center.x, cameraBounds.min.y, transform.position.z);
			break;
		case DockPosition.BottomRight:
			position = new Vector3(cameraBounds.max.x, cameraBounds.min.y, transform.position.z);
			break;
		default:
			position = new Vector3(cameraBounds.max.x, cameraBounds.max.y, transform.position.z);
			break;
		}

		position -= GetDockOffset()*0.5f;
		return position;
	}

	private void onNextAdReady(CrossPromotionAd theAd)
	{
		// The !this check stops a callback that arrives after the component was destroyed.
		if(_isDocking || !this)
			return;

		if(_lastBubble && _lastBubble.docked == true)
		{
			_lastBubble.docked = false;
		}

		GameObject newCrossPromotion = null;

		if(is3D)
		{
			// Spawns two offsets beyond the dock point; DockBubble then moves it to 0.35 offsets
			// inside it over one second.
			newCrossPromotion = Instantiate(bubblePrefab, GetDockPosition() + GetDockOffset() * 2, Quaternion.identity) as GameObject;
		}
		else
		{
			newCrossPromotion = Instantiate(bubblePrefab2D, GetDockPosition() + GetDockOffset() * 2, Quaternion.identity) as GameObject;
		}
		
		newCrossPromotion.transform.parent = transform;
		// Set after parenting, so the scale is relative to this object.
		newCrossPromotion.transform.localScale = Vector3.one * bubbleInitialScale;
		
		SetLayer(newCrossPromotion.transform, gameObject.layer);
		
		BubbleController _bubbleController = newCrossPromotion.GetComponent<BubbleController>();
		
		_bubbleController.adSprite = theAd.sprite;
		_bubbleController.url = theAd.url;
		_bubbleController.docked = true;
		_bubbleController._rotate = false;
		_bubbleController.finalScale = bubbleFinalScale;
		
		_bubbleController.GetComponent<Animator>().SetInteger("state", 0);

		StartCoroutine(DockBubble(newCrossPromotion.transform, GetDockPosition() - GetDockOffset() * 0.35f , 1));

		_lastBubble = _bubbleController;
	}

	private void SetLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;

		foreach (Transform child in root)
		{
			SetLayer(child, layer);
		}
	}

	[SerializeField]
	public float bubbleInitialScale;
	[SerializeField]
	public float bubbleFinalScale;

	/// <summary>
	/// Interpolates local position on unscaled time and stops early if the bubble is destroyed.
	/// endPosition is fixed at the start, so moving this object during the slide is not followed.
	/// </summary>
	private IEnumerator DockBubble(Transform bubble, Vector3 finalPosition, float time)
	{
		float elapsedTime = 0;
		float percent = 0f;

		_isDocking = true;

		Vector3 startPosition = bubble.localPosition;

		Vector3 endPosition = transform.InverseTransformPoint(finalPosition);

		while(percent < 1f && bubble)
		{
			elapsedTime += Time.unscaledDeltaTime;

			percent = Mathf.Clamp01(elapsedTime/time);

			bubble.localPosition = Vector3.Lerp(startPosition, endPosition, percent);
			yield return null;
		}

		// The first docked bubble gets a simulated click once.
		if(_firstBubble && bubble)
		{
			_firstBubble = false;
			bubble.GetComponent<AdBubbleEventHandler>().OnClick();
		}

		_isDocking = false;
	}
}
