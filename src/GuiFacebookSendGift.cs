/*
 * Asks the player whether to send a randomly chosen gift to Facebook friends. Start places the
 * panel 2 units in front of the "Gui Camera", and CalcSurprise picks the gift and its caption. Yes
 * hands the gift to FacebookManager.SendGift with Close as the callback, and from then on touch
 * input is ignored. Close reports the outcome to CallBack and then either destroys the panel or
 * moves to game over.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class GuiFacebookSendGift : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject _BtnYes;
	[SerializeField]
	private GameObject _BtnNo;
	[SerializeField]
	private TextMesh _textSurprise;
	
	private eSurpriseType _surprise;
	private Camera _camera;
	/// <summary>
	/// Set by Yes and not cleared in this class, so after Yes the panel accepts no more taps or
	/// Escape until Close removes it.
	/// </summary>
	private bool _waitingCallback;
	
	public bool NoGameOver{ get; set;}
	public FacebookManager.SendGiftDelegate CallBack{ get; set; }
	
	void Start() {
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				_camera = currentCamera;
			}		
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 2);
		CalcSurprise();
	}
	
	void Update() {
		if (!_waitingCallback)
			leerTouch ();
	}
	
	 void leerTouch()
    {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Close(false);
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
			if(theObject == _BtnNo ){
				Close(false);
			}
			if(theObject == _BtnYes ){
				Yes();
			}
		}
	}
	
	private void Yes()
	{
		_waitingCallback = true;
		Game.Instance.FacebookManager.SendGift(_surprise, Close);
	}
	
	private void Close( bool pSent )
	{
		Debug.Log("close ");
		
		// The optional CallBack receives the same bool as the send result; the No button and
		// Escape report false.
		if (CallBack != null)
			CallBack(pSent);
		
		if (NoGameOver)
			Destroy(gameObject);
		else
			Game.Instance.changeGui("GuiGameOver");
	}
	
	private void CalcSurprise()
	{
		// Range(0, 3) on ints excludes 3, so each of the three gifts is equally likely. The
		// caption joins the shared line and the gift's own text with a space.
		switch ( UnityEngine.Random.Range(0, 3) ){
		case 0:
			_surprise = eSurpriseType.boards1;
			_textSurprise.text = IxviRo.GetInstance().GetLanguageValue("sendGift_line2") + " " + 
				IxviRo.GetInstance().GetLanguageValue("sendGift_line2_boards");
			break;
		case 1:
			_surprise = eSurpriseType.coins1;
			_textSurprise.text = IxviRo.GetInstance().GetLanguageValue("sendGift_line2") + " " + 
				IxviRo.GetInstance().GetLanguageValue("sendGift_line2_coins");
			break;
		case 2:
			_surprise = eSurpriseType.keys1;
			_textSurprise.text = IxviRo.GetInstance().GetLanguageValue("sendGift_line2") + " " + 
				IxviRo.GetInstance().GetLanguageValue("sendGift_line2_rubies");
			break;
		}
	}
}
