/*
 * Runs the pause menu: it shows the pause title and the player's "keys" stock, and routes each
 * button. Start sets the fonts for the app language, places the panel 10 units in front of the
 * "Gui Camera" and fills the texts. Resume hands over to a countdown screen with time slowed. Main
 * menu, store and more-ruby reload the in-game scene at normal speed, and the last two first leave
 * a value in Configuration.
 */
using UnityEngine;

public class GuiPause : MonoBehaviour {
	
	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject btn_resume;
	[SerializeField]
	private GameObject btn_mainmenu;
	[SerializeField]
	private GameObject btn_store;
	[SerializeField]
	private GameObject btn_settings;
	[SerializeField]
	private GameObject btn_moreRuby;
	[SerializeField]
	private TextMesh text_ruby;
	[SerializeField]
	private TextMesh text_pause;
	
	private Camera _camera;
	
	void Start() {
		SetFontToTexts();
		
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				_camera = currentCamera;
			}		
		}
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);
		
		SetTexts();
	}
	
	void Update() {
		leerTouch ();
	}
	
	
	private void SetTexts()
	{
		// In a test version the pause title keeps its prefab text.
		if (!Configuration.Instance.TestVersion)
			text_pause.text = IxviRo.GetInstance().GetLanguageValue("pause_text");
		if(IxviRo.GetInstance().GetApplicationLanguage() == "es")
		{	
			// Stock above zero is grouped with "#,#", and for Spanish, Russian and Portuguese the
			// commas become dots: with a comma group separator, 12345 becomes 12,345 and then
			// 12.345. Zero is printed plainly because "#,#" formats 0 as an empty string.
			if(MyStore.Instance.FindProduct ("keys").stock > 0)
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString("#,#").Replace(",", ".");
			else
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString();				
		}
		else if(IxviRo.GetInstance().GetApplicationLanguage() == "en")
		{
			// English and any unlisted language keep the separator as formatted.
			if(MyStore.Instance.FindProduct ("keys").stock > 0)
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString("#,#");
			else
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString();
		}
		else if(IxviRo.GetInstance().GetApplicationLanguage() == "ru")
		{
			if(MyStore.Instance.FindProduct ("keys").stock > 0)
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString("#,#").Replace(",", ".");
			else
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString();
		}
		else if(IxviRo.GetInstance().GetApplicationLanguage() == "pt")
		{
			if(MyStore.Instance.FindProduct ("keys").stock > 0)
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString("#,#").Replace(",", ".");
			else
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString();
		}
		else
		{
			if(MyStore.Instance.FindProduct ("keys").stock > 0)
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString("#,#");
			else
				text_ruby.text = MyStore.Instance.FindProduct ("keys").stock.ToString();	
		}
	}
	
	void leerTouch()
    {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Resume ();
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
			if(theObject == btn_resume){
				Resume();
			}
			if(theObject == btn_mainmenu){
				MainMenu();
			}
			if(theObject == btn_settings){
				Settings();
			}
			if(theObject == btn_store){
				Store();
			}
			if(theObject == btn_moreRuby){
				MoreRuby();
			}
		}
	}
	
	private void Resume()
	{
		IxviRo.GetInstance().EnterGame();
		// Time runs at 0.15 instead of being restored to 1 when the countdown screen takes over.
		Time.timeScale = 0.15f;
        Game.Instance.changeGui("GuiCountDown");
	}
	
	private void MainMenu()
	{
		// Scale returns to 1 before reloading, since Time.timeScale carries over into the loaded
		// scene.
		Time.timeScale = 1;
		Game.Instance.LoadSceneIngame();
	}
	
	private void Settings()
	{
		Game.Instance.changeGui("GuiSettings");
	}
	
	private void Store()
	{
		Time.timeScale = 1;
		// Sets InitialGui to store before the same reload that MainMenu performs.
		Configuration.Instance.InitialGui = eScene.store;
		Game.Instance.LoadSceneIngame();
	}
	
	private void MoreRuby()
	{
		// Records pause as LastGui and then follows the main-menu path, which also resets the time
		// scale.
		Configuration.Instance.LastGui = eScene.pause;
		MainMenu();
	}
	
	private void SetFontToTexts()
	{
		// The renderer materials are swapped along with the fonts so each TextMesh draws with the
		// matching font texture.
		if(IxviRo.GetInstance().GetApplicationLanguage() == "ru")
		{
			text_ruby.font = Game.Instance.getPrefabsList().RussianFont;
			text_pause.font = Game.Instance.getPrefabsList().RussianFont;
			text_ruby.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
			text_pause.renderer.material = Game.Instance.getPrefabsList().RussianFont.material;
		}
		else
		{
			text_ruby.font = Game.Instance.getPrefabsList().NormalFont;
			text_pause.font = Game.Instance.getPrefabsList().NormalFont;
			text_ruby.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
			text_pause.renderer.material = Game.Instance.getPrefabsList().NormalFont.material;
		}
	}
}
