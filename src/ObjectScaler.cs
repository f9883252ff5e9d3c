/*
 * Scales a character or board item in a scrolling selection GUI by how close it is to the GUI
 * root. It also fades the item's children by their horizontal distance from the Gui camera, and
 * asks the owning GuiCharacterSelection or GuiBoardSelection to create the drag copy when the item
 * is near full size. Start caches the limits, the camera and that owner, and Update recomputes
 * everything each frame.
 */
using UnityEngine;

public class ObjectScaler : MonoBehaviour 
{
	[SerializeField] private eCharacterType _characterType;
	private int _index;
	[SerializeField] private bool boards;
	[SerializeField] private bool _characters;
	[SerializeField] private GameObject offerProducto;
	[SerializeField] private float _maxScale;
	[SerializeField] private GameObject	_iconSelect;

	[SerializeField] private SpriteRenderer _iconButton;
	[Header("Only Table")]
	[SerializeField] private SpriteRenderer _glowBoard;
	[SerializeField] private GameObject _iconLock;
	
	/// <summary>
	/// Uniform bounds on the scale: the maximum comes from _maxScale, and the minimum is fixed at
	/// 0.7.
	/// </summary>
	private Vector3 MAX_SCALE;
	private Vector3 MIN_SCALE;
	
	private Camera _camera;

	private Color c;

	private GuiCharacterSelection guicharacters;
	private GuiBoardSelection guiboards;

	private Transform _guiParent;
	
	public eCharacterType CharacterType
	{ get { return this._characterType; } set { this._characterType = value; } }

	public int BoardIndex
	{ get { return this._index; } set { this._index = value; } }

	public bool IsCharacter
	{ get { return this._characters; } }

	public GameObject OfferProducto
	{ get { return this.offerProducto; } }

	public GameObject IconSelect
	{ get { return this._iconSelect; } }

	public void IconButton(Sprite sprite)
	{
		_iconButton.sprite = sprite;
	}

	public void GlowBoard(Sprite sprite)
	{
		_glowBoard.sprite = sprite;
	}
	

	
	public GameObject IconLock
	{ get { return _iconLock; } }
	
	
	
	private void Start()
	{
		
		
		this.MAX_SCALE = new Vector3(_maxScale, _maxScale, _maxScale);
		this.MIN_SCALE = new Vector3(0.7f, 0.7f, 0.7f);
		
		foreach (Camera c in Camera.allCameras) if (c.name == "Gui Camera") this._camera = c;
		
		if(_glowBoard != null)
		{
			// Keeps the glow's original RGB so Update can change only its alpha.
			this.c = this._glowBoard.color;
		}
		
		if(this._characters)
		{
			// The owner must be on the root object; Update reads _guiParent, which is set only
			// when _characters or boards is true.
			guicharacters = this.transform.root.GetComponent<GuiCharacterSelection>();
			_guiParent = guicharacters.transform;
		}
		else if(this.boards)
		{
			guiboards = this.transform.root.GetComponent<GuiBoardSelection>();
			_guiParent = guiboards.transform;
		}
	
	}
	
	private void Update()
	{
		
		
		// The item's distance difference is clamped to 1.5 and inverted, so a difference of 0.5
		// gives a scale of 1.0, and 1.5 or more gives 0 before the minimum clamp.
		float distX = Mathf.Abs(this.transform.position.magnitude - this._guiParent.position.magnitude);
		
		if(distX > 1.5f) distX = 1.5f;
		distX = 1.5f - distX;
			
		Vector3 targetScale = new Vector3(distX, distX, distX);
		
		// The glow alpha uses the unclamped value, so it can drop below the 0.7 minimum scale.
		if(_glowBoard!=null)
			this._glowBoard.color = new Color(this.c.r, this.c.g, this.c.b, targetScale.x);
		
		if (targetScale.magnitude > this.MAX_SCALE.magnitude)
			targetScale = this.MAX_SCALE;
		

		// With uniform vectors this compares components: for a _maxScale of 1.2, a drag copy is
		// requested every frame while the value is above 1.1, that is, while the distance
		// difference is under 0.4.
		if(targetScale.magnitude > (this.MAX_SCALE - Vector3.one * 0.1f).magnitude)
		{
			if(this._characters)
			{
				this.guicharacters.createCharacterInDrag(this._characterType);
			}
			else if(this.boards)
			{
				this.guiboards.createBoardInDrag(this._index);
			}
		}


		if (targetScale.magnitude < this.MIN_SCALE.magnitude)
			targetScale = this.MIN_SCALE;

		this.transform.localScale = targetScale;
		
		foreach (Transform t in this.transform)
		{
			if (t.renderer != null) 
			{
				Color c = t.renderer.material.color;
				// Alpha is 1 when the item is within 3 units of the camera on x and 0 beyond 4.
				// Between them it is 4 minus the distance, so 3.25 gives 0.75.
				float dist = Mathf.Abs(this._camera.transform.position.x - this.transform.position.x);
				if (dist < 3)
				{
					c.a = 1;
				}
				else if (dist < 4) c.a = 4 - dist;
				else c.a = 0;
				t.renderer.material.color = c;
			}
		}
	}

}
