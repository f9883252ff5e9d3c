/*
 * Offers one playable character (character5) as a reward for logging in to Facebook. Start places
 * the panel in front of the camera named "Gui Camera", poses that character's model under it and
 * reads the character's store stock. Init then shows either the connect form or the unlocked form.
 * A successful login, handled by UnlockCharacter, grants the character and reruns Init, and every
 * other exit goes through Next.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class GuiFacebookCharacter : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject btn_connectFacebook;
	[SerializeField]
	private GameObject btn_acept;
	[SerializeField]
	private GameObject btn_close;
	[SerializeField]
	private GameObject frmConnectFacebook;
	[SerializeField]
	private GameObject frmCharacterUnlocked;
	
	private bool _unlocked;
	private Camera _camera;
	private GameObject _player;
	/// <summary>
	/// When true, Next only destroys this object instead of switching the GUI.
	/// </summary>
	private bool _noChangeGui;
	
	public bool NoChangeGui
	{
		get{ return _noChangeGui;}
		set{ _noChangeGui = value;} 
	}
	
	void Start() {
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				_camera = currentCamera;
			}		
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);
		
		_player = Game.Instance.getPrefabsList().getPlayer(eCharacterType.character5);
		// With the camera at the origin, the panel sits at (0,0,10) and the model at (0,-1,7),
		// three units nearer the camera and one unit lower.
		_player.transform.position = transform.position - Vector3.up - (Vector3.forward * 3);
		_player.transform.rotation = Quaternion.Euler(8.0f, 186.0f, 0.0f);
		_player.transform.parent = transform;
		_player.transform.localScale = new Vector3(3.43f, 3.43f, 3.43f);
		PlayerController KapitanimController = _player.GetComponent<PlayerController>();
		KapitanimController.InCharacterSelection = true;
		KapitanimController.setSkin(eSkinType.skin0);
		SetLayerRecursively(_player, 8);
		
		// Stock above zero means the character is already owned, so the unlocked form shows at
		// once.
		_unlocked = MyStore.Instance.FindProductCharacter(eCharacterType.character5).stock > 0;
		Init();
	}
	
	
	private void Init()
	{
		frmConnectFacebook.SetActive( !_unlocked );
		frmCharacterUnlocked.SetActive( _unlocked );
		if (!_unlocked)
			_player.GetComponent<PlayerController>().setAnimate(eCharacterState.Idle);
		else
			_player.GetComponent<PlayerController>().setAnimate(eCharacterState.Reward);
	}
	
	void Update() {
		leerTouch ();
	}
	
	 void leerTouch()
    {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Next();
		}

		foreach(Touch toque in Input.touches){
			Vector3 position = new Vector3();
			position.x = toque.position.x;
			position.y = toque.position.y;

			if(toque.phase == TouchPhase.Ended){
				OnPointerEnded(position);
			}
		}
		
    }
	
	 private void OnPointerEnded(Vector3 position)
	{
		RaycastHit raycastHit = new RaycastHit();
		// Only colliders within 20 units on the serialized layer mask count as button hits.
		if(Physics.Raycast (_camera.ScreenPointToRay(position), out raycastHit, 20, _layer)){
			GameObject theObject = raycastHit.transform.gameObject;
			if(theObject == btn_connectFacebook){
				ConnectFacebook();
			}
			if(theObject == btn_acept ){
				Next();
			}
			if(theObject == btn_close ){
				Next();
			}
		}
	}
	
	void SetLayerRecursively(GameObject obj, int newLayer)  
	{  
	    obj.layer = newLayer;  
	  
	    foreach (Transform child in obj.transform )  
	    {  
	        SetLayerRecursively(child.gameObject, newLayer);  
	    }  
	}
	
	private void ConnectFacebook()
	{
		Game.Instance.FacebookManager.Login(UnlockCharacter);
	}
	
	/// <summary>
	/// A failed login stacks a result dialog with Failed and Login set, which selects its
	/// login-failure text, and the offer stays visible.
	/// </summary>
	private void UnlockCharacter(bool logedIn)
	{
		if (logedIn)
		{
			MyStore.Instance.GiveFacebookCharacter();
			_unlocked = true;
			Init();
		}
		else
		{
			GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
			gui.Failed = true;
			gui.Login = true;
		}
	}
	
	private void Next()
	{
		// NoChangeGui overrides the LastGui routing, and any LastGui other than characterunlocked
		// or facebook falls through to the game-over screen.
		if (_noChangeGui)
		{
			Destroy(gameObject);
		}
		else if (Configuration.Instance.LastGui == eScene.characterunlocked)
		{
			Game.Instance.changeGui("GuiCharacterSelection2");
		}
		else if (Configuration.Instance.LastGui == eScene.facebook)
		{
			Game.Instance.changeGui("GuiFacebook");
		}
		else
		{
			Game.Instance.changeGui("GuiGameOver");
		}
	}
}
