/*
 * Shows the result of a Facebook action as a one-button dialog. Callers set Failed, Login,
 * ShowGameOver, Invite or SendGift right after adding it. Start, which runs later, reads those
 * flags to pick the failure or success background and the two text lines. OK or Escape destroys
 * the dialog and, depending on the same flags, advances to game over or turns the Facebook
 * screen's depth camera back on.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class GuiFacebookSharedSuccess : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject _BtnOk;
	[SerializeField]
	private TextMesh _text1;
	[SerializeField]
	private TextMesh _text2;
	[SerializeField]
	private GameObject _backFailed;
	[SerializeField]
	private GameObject _backSuccess;
	
	private bool _failed;
	private bool _login;
	private bool _showGameOver;
	
	
	private Camera _camera;
	

	public bool Failed {
		get{ return _failed;}
		set{ _failed = value;}
	}
	
	public bool Login {
		get{ return _login;}
		set{ _login = value;}
	}

	public bool ShowGameOver {
		get{ return _showGameOver;}
		set{ _showGameOver = value;}
	}
	
	public bool Invite {
		get;
		set;
	}
	
	public bool SendGift {
		get;
		set;
	}
	
	void Start() {
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				_camera = currentCamera;
			}		
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 2);
		
		// Exactly one background is active, chosen by Failed.
		_backFailed.SetActive(_failed);
		_backSuccess.SetActive(!_failed);
		
		if ( _failed ) {
			// SendGift is checked before Invite, so if both are set the gift texts win. A plain
			// share failure uses failed3 for a login failure and failed1 otherwise, with failed2
			// on the second line.
			if ( SendGift ){
				_text1.text = IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_failed1");
				_text2.text = IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_failed2");
			}
			else if (Invite){
				_text1.text = IxviRo.GetInstance().GetLanguageValue("facebook_invite_failed1");
				_text2.text = IxviRo.GetInstance().GetLanguageValue("facebook_invite_failed2");
			}
			else
			{
				if (_login)
					_text1.text = IxviRo.GetInstance().GetLanguageValue("facebookshare_failed3");
				else
					_text1.text = IxviRo.GetInstance().GetLanguageValue("facebookshare_failed1");
				
				_text2.text = IxviRo.GetInstance().GetLanguageValue("facebookshare_failed2");
			}
		}else{
			// A successful plain share sets no text here, so the prefab's own lines remain.
			if ( SendGift ){
				_text1.text = IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_success1");
				_text2.text = IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_success2");
			}
			else if (Invite){
				_text1.text = IxviRo.GetInstance().GetLanguageValue("facebook_invite_success1");
				_text2.text = IxviRo.GetInstance().GetLanguageValue("facebook_invite_success2");
			}
		}
		
	}
	
	void Update() {
		leerTouch ();
	}
	
	 void leerTouch()
    {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			ok ();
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
		if(Physics.Raycast (_camera.ScreenPointToRay(position), out raycastHit, 20, _layer)){
			GameObject theObject = raycastHit.transform.gameObject;
			if(theObject == _BtnOk ){
				ok();
			}
		}
	}
	
	private void ok()
	{
		Destroy(gameObject);
		if (_showGameOver)
			Game.Instance.GameState = eGameState.showgameover;
		
		// After an invite or gift, the GuiFacebook found in the scene gets its depth camera back.
		if (Invite || SendGift){
			FindObjectOfType<GuiFacebook>().ActivateDepthCamera();
		}
	}
}
