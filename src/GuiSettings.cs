/*
 * A world-space settings screen. Start finds the camera named "Gui Camera", places the screen 10
 * units in front of it and fills the localized labels. Each frame it handles Escape and every
 * touch that ends. A touch is raycast through that camera against _layer, up to 20 units, and the
 * hit object is compared with the sound, language and back buttons. Sound toggles the saved
 * setting and both audio players. Language steps to the next eLanguage value and keeps IxviRo,
 * Configuration and the language tools in step. Back opens GuiMissions.
 */
using UnityEngine;
using Language;

public class GuiSettings : MonoBehaviour {

	[SerializeField]
	private LayerMask _layer;
	[SerializeField]
	private GameObject btn_sound;
	[SerializeField]
	private GameObject btn_language;
	[SerializeField]
	private GameObject btn_back;
	[SerializeField]
	private GameObject _soundOff;
	[SerializeField]
	private TextMesh text_settings;
	[SerializeField]
	private TextMesh text_sound;
	[SerializeField]
	private TextMesh text_language;

	//same order as eLanguage
	private static readonly Language.SystemLanguage[] s_languages = { Language.SystemLanguage.Spanish, Language.SystemLanguage.English, Language.SystemLanguage.Russian, Language.SystemLanguage.Portuguese };

	private Camera _camera;

	void Start() {
		foreach (Camera currentCamera in Camera.allCameras){
			if(currentCamera.name=="Gui Camera"){
				// A camera named exactly "Gui Camera" must exist; otherwise _camera stays null and
				// the positioning below fails.
				_camera = currentCamera;
			}
		}
		// The screen sits 10 units ahead of the camera, within the 20-unit raycast range used for
		// the buttons.
		transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);

		SetTexts();
	}

	void Update() {
		leerTouch ();
	}

	private void SetTexts()
	{
		text_settings.text = IxviRo.GetInstance().GetLanguageValue("settingstittle_text");
		text_sound.text = IxviRo.GetInstance().GetLanguageValue("sound_text");
		text_language.text = IxviRo.GetInstance().GetLanguageValue("language_text");
		// The sound-off marker shows only while sound is disabled.
		_soundOff.SetActive(!Configuration.Instance.getSound());
	}

	void leerTouch()
	{
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Back ();
		}

		foreach(Touch toque in Input.touches){
			// A button acts when the touch is released. Several touches that end in the same frame
			// each cast their own ray.
			if(toque.phase == TouchPhase.Ended){
				OnPointerEnded(new Vector3(toque.position.x, toque.position.y, 0));
			}
		}
	}

	private void OnPointerEnded(Vector3 position)
	{
		RaycastHit raycastHit = new RaycastHit();
		if(Physics.Raycast (_camera.ScreenPointToRay(position), out raycastHit, 20, _layer)){
			GameObject theObject = raycastHit.transform.gameObject;
			if(theObject == btn_sound){
				Sound();
			}
			if(theObject == btn_language){
				ChangeLanguage();
			}
			if(theObject == btn_back){
				Back();
			}
		}
	}

	private void Sound()
	{
		// changeSound returns the new state, and that one value drives both the sound effects and
		// the music.
		bool sound = Configuration.Instance.changeSound();
		Game.Instance.Sounds.setEnabled(sound);
		Game.Instance.Music.setEnabled(sound);
		SetTexts();
	}

	//next language of eLanguage, in IxviRo and in the language tools
	private void ChangeLanguage()
	{
		string[] languages = System.Enum.GetNames(typeof(eLanguage));
		// With four names and the current language at index 3, next is 4 % 4, which is 0, so it
		// wraps to the first. A name not in eLanguage gives IndexOf -1, so next is 0 as well.
		int next = (System.Array.IndexOf(languages, Configuration.CurrentLanguage) + 1) % languages.Length;
		IxviRo.GetInstance().SetApplicationLanguage(languages[next]);
		Configuration.updateCurrentLanguage();
		// The same index picks from s_languages, so that array needs an entry for every eLanguage
		// value, in the same order.
		LanguageSettings.SetLanguage(s_languages[next]);
		SetTexts();
	}

	private void Back()
	{
		Game.Instance.changeGui("GuiMissions");
	}
}
