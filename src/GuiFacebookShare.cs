/*
 * Asks the player to share either an unlocked character or a score on Facebook, depending on
 * LastGui. Start applies fonts for the app language, places the panel 2 units in front of the "Gui
 * Camera" and fills the texts. Yes logs in if needed and continues into one of two login
 * callbacks, which publish and then report through GuiFacebookSharedSuccess. Along the way the
 * Facebook character is also granted when it is not yet owned. No clears LastGui and returns to
 * character selection or to game over.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class GuiFacebookShare : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject _BtnYes;
	[SerializeField]
	private GameObject _BtnNo;
	[SerializeField]
	private TextMesh _TextLine1;
	[SerializeField]
	private TextMesh _TextLine2;
	[SerializeField]
	private TextMesh _TextYes;
	[SerializeField]
	private TextMesh _TextNo;
	
	private Camera _camera;
	/// <summary>
	/// Set by Yes so that taps and Escape are ignored while the login or publish is in progress.
	/// </summary>
	private bool _waitingFacebookLogin;
	private bool _showGameover;
	
	void Start() {
		SetFontToTexts();
		
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				_camera = currentCamera;
			}		
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 2);
		
		SetTexts();
	}
	
	private void SetTexts()
	{
		// For any other LastGui, both lines keep their prefab text; only the button labels are
		// always set.
		if (Configuration.Instance.LastGui == eScene.characterunlocked)
		{
			_TextLine1.text = IxviRo.GetInstance().GetLanguageValue("share1character_text");
			_TextLine2.text = IxviRo.GetInstance().GetLanguageValue("share2character_text");
		}
		else if (Configuration.Instance.LastGui == eScene.showscore)
		{
			_TextLine1.text = IxviRo.GetInstance().GetLanguageValue("share1score_text");
			_TextLine2.text = IxviRo.GetInstance().GetLanguageValue("share2score_text");
		}
		_TextYes.text = IxviRo.GetInstance().GetLanguageValue("yesnocoins_text");
		_TextNo.text = IxviRo.GetInstance().GetLanguageValue("nonocoins_text");
	}
	
	void Update() {
		if (!_waitingFacebookLogin)
			leerTouch ();
	}
	
	 void leerTouch()
    {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			No ();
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
				No();
			}
			if(theObject == _BtnYes ){
				Yes();
			}
		}
	}
	
	private void Yes()
	{
		_waitingFacebookLogin = true;
		// Only the two LastGui values below start a share. An already logged-in session skips the
		// login and calls the callback directly with true.
		if (Configuration.Instance.LastGui == eScene.characterunlocked)
		{
			if (Game.Instance.FacebookManager.IsLoggedIn)
				PublishCharacterUnlockedLoginCallback(true);
			else
				Game.Instance.FacebookManager.Login(PublishCharacterUnlockedLoginCallback);
		}
		else if (Configuration.Instance.LastGui == eScene.showscore)
		{
			if (Game.Instance.FacebookManager.IsLoggedIn)
				PublishScoreLoginCallback(true);
			else
				Game.Instance.FacebookManager.Login(PublishScoreLoginCallback);
		}
	}
	
	private void No()
	{
		// LastGui is read before it is reset to none, so the branches still see the original
		// value.
		eScene lastGui = Configuration.Instance.LastGui;
		Configuration.Instance.LastGui = eScene.none;
		if (lastGui == eScene.characterunlocked)
		{
			Game.Instance.changeGui("GuiCharacterSelection2");
		}
		else if (lastGui == eScene.showscore)
		{
			// The score path sets GameState to showgameover instead of calling changeGui.
			Game.Instance.GameState = eGameState.showgameover;
		}
	}
	
	private void PublishScoreLoginCallback(bool logged)
	{
		if ( logged ){
			Game.Instance.FacebookManager.PublishScore( Game.Instance.getScore(), 
                Configuration.Instance.getCharacterType(), Configuration.Instance.getSkinType(), publishScoreCallback );
		}
		else
		{
			// On a failed login the panel is destroyed and a failure dialog is stacked. Login
			// selects its login text, and ShowGameOver makes its OK continue to game over.
			Destroy(gameObject);
			GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
			gui.Failed = true;
			gui.Login = true;
			gui.ShowGameOver = true;
		}
	}
	
	private void publishScoreCallback(bool shared){
		Destroy(gameObject);
		// If this share also granted the character, the character screen is shown with the result
		// dialog on top and no game-over flag. Otherwise the dialog alone carries ShowGameOver.
		if ( unlockFacebookCharacter() ){
			Game.Instance.changeGui("GuiFacebookCharacter");
			GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
			
			if ( shared )
				gui.Failed = false;
			else
				gui.Failed = true;
		}
		else{
			GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
			gui.ShowGameOver = true;
			
			if ( shared )
				gui.Failed = false;
			else
				gui.Failed = true;
		}
	}
	
	private void PublishCharacterUnlockedLoginCallback(bool logged)
	{
		if ( logged ){
			// The GUI switch, or No, happens before PublishCharacter is called, so
			// publishCharacterCallback later adds its result dialog over the new screen.
			if ( unlockFacebookCharacter() ){
				Game.Instance.changeGui("GuiFacebookCharacter");
			}
			else{
				No();
			}
			Game.Instance.FacebookManager.PublishCharacter( Configuration.Instance.getCharacterType(), 
													Configuration.Instance.getSkinType(), publishCharacterCallback );
		}
		else
		{
			No();
			GuiFacebookSharedSuccess gui = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
			gui.Failed = true;
			gui.Login = true;
		}
	}
	
	private void publishCharacterCallback(bool shared){
		if ( shared ){
			Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>().Failed = false;
		}
		else{
			Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>().Failed = true;
		}
		
	}
	
	private void activateTouch(){
		_waitingFacebookLogin = false;
	}
	
	private bool unlockFacebookCharacter()
	{
		ProductCharacter product = MyStore.Instance.FindProductCharacter( eCharacterType.character5 );
		// Grants character5 only when its stock is exactly 0 and returns whether it did; any stock
		// above 0 returns false.
		if (product.stock == 0)
		{
			MyStore.Instance.GiveFacebookCharacter();
			return true;
		}
		return false;
	}
	
	private void SetFontToTexts()
	{
		// Russian gets its own font asset, and each renderer's material is swapped too so it
		// matches the newly assigned font.
		if(IxviRo.GetInstance().GetApplicationLanguage() == "ru")
		{
			_TextLine1.font = Game.Instance.getPrefabsList().RussianFont;
			_TextLine2.font = Game.Instance.getPrefabsList().RussianFont;
			_TextYes.font = Game.Instance.getPrefabsList().RussianFont;
			_TextNo.font = Game.Instance.getPrefabsList().RussianFont;
			_TextLine1.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextLine2.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextYes.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			_TextNo.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			_TextLine1.font = Game.Instance.getPrefabsList().NormalFont;
			_TextLine2.font = Game.Instance.getPrefabsList().NormalFont;
			_TextYes.font = Game.Instance.getPrefabsList().NormalFont;
			_TextNo.font = Game.Instance.getPrefabsList().NormalFont;
			_TextLine1.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextLine2.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextYes.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			_TextNo.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;		
		}
	}
}
