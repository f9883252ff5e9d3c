/*
 * Sets up and tears down bonus stages. settingsBonusStage records the stage type and gives
 * InitBonus to CameraBonusStage as its callback. InitBonus then freezes time, picks a matching
 * SettingsBonus entry, instantiates that entry's control object as a child and starts it, hides
 * the children of Obstacles and Streets, and logs the start. Each frame the manager calls the
 * bonus's Update itself and destroys itself once the game leaves bonus mode; OnDestroy reactivates
 * the hidden children and turns bonus mode off.
 */
using UnityEngine;

public class ManagerBonusStage : MonoBehaviour {
	[System.Serializable]
	public class SettingsBonus{
		[SerializeField] private string m_id;
		public eTypeBonusStage typeBonus;
		[Tooltip("Ordenado de como se tiene que crear")]
		public GameObject[] modulesObstacles;
		public GameObject initModuleStreet, finishModuleStreet;
		public GameObject[] randomModuleStreet;
		[SerializeField] private GameObject objectControlBonus;
		[SerializeField] public bool isTutorial;
				
		public string id{
			get{ return m_id;}
		}
		/// <summary>
		/// Each call instantiates a fresh copy of the control prefab and returns its ABonus
		/// component.
		/// </summary>
		public ABonus getInstanceScriptControlBonus(){
			return Instantiate (objectControlBonus).GetComponent<ABonus> ();
		}
	}

	[SerializeField]private SettingsBonus[] bonusStage;
	eTypeBonusStage bonusCreate;
	ABonus currentBonus;

	// Use this for initialization
	void Start () {
		Game.Instance.ActiveBonus (true);
		Camera.main.GetComponent<CameraBonusStage> ().enabled = true;
	}

	public void InitBonus(){
		Game.Instance.setPlay (true,true);
		Game.Instance.restartPowerUps();
		GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBonusStage (true);

		// A near-zero timeScale pauses play while the stage is built; Downtown's repositionCamera
		// later sets it to 1.1.
		Time.timeScale = 0.000001f;
		int index = getIndexBonusStage ();
		currentBonus = bonusStage[index].getInstanceScriptControlBonus ();
		currentBonus.transform.parent = transform;
		currentBonus.initBonus (bonusStage [index].id, bonusStage [index].modulesObstacles, bonusStage [index].initModuleStreet, bonusStage [index].finishModuleStreet, bonusStage[index].randomModuleStreet);
		disabledObjects();
		AnalyticsUtils.SaveEventStartModuleBonus(bonusStage[index].id);
		JPAnalyticsController.Instance.LevelStart(bonusStage[index].id);
	}

	void Update(){
		if (!Game.Instance.IsBonus) {
			Destroy (gameObject);
		}

		if(currentBonus != null){
			currentBonus.Update ();
		}
	}

	void OnDestroy(){
		// Restores the world only while bonus mode is still on, so teardown after bonus mode has
		// already ended does nothing here.
		if (Game.Instance != null && Game.Instance.IsBonus) {
			enableObjects ();
			Game.Instance.ActiveBonus (false);
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBonusStage (false);
		}
	}

	public void settingsBonusStage(eTypeBonusStage ts){

        Debug.Log("-_-_-_-_- setea el tipo de bonus -_-_-_-_-_-");

		CameraBonusStage cb = Camera.main.GetComponent<CameraBonusStage> ();

		cb.bonusType = ts;
		if (ts == eTypeBonusStage.bonusChina) {
            Debug.Log("bonusChina");
            // The China stage shows its tutorial while the tutoBonusC preference is 0; Downtown
            // never shows one.
            cb.isTutorial = PlayerPrefs.GetInt ("tutoBonusC", 0) == 0;
			cb.showTransitionEffects = true;
		} else {
            Debug.Log("Bonus Downtown");
            cb.isTutorial = false;
			cb.showTransitionEffects = true;
		}
		cb.callback = InitBonus;
		bonusCreate = ts;
	}
	private void enableObjects(){
		GameObject go = GameObject.Find("Obstacles");
		// If Obstacles is missing, the method returns before Streets is touched.
		if (go == null)
			return;
		foreach(Transform child in go.transform){
			if(!child.gameObject.activeInHierarchy)
				child.gameObject.SetActive(true);
		}

		GameObject goCalles = GameObject.Find("Streets");
		if (goCalles == null)
			return;
		foreach(Transform childCalle in goCalles.transform){
			if(!childCalle.gameObject.activeInHierarchy)
				childCalle.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Mirrors enableObjects: if Obstacles is missing, Streets is left active.
	/// </summary>
	private void disabledObjects() {
		GameObject go = GameObject.Find("Obstacles");
		if (go == null)
			return;
		foreach(Transform child in go.transform){
			if(child.gameObject.activeInHierarchy)
				child.gameObject.SetActive(false);
		}
		GameObject goCalles = GameObject.Find("Streets");
		if (goCalles == null)
			return;
		foreach(Transform childCalle in goCalles.transform){
			if(childCalle.gameObject.activeInHierarchy)
				childCalle.gameObject.SetActive(false);
		}
	}

	protected int getIndexBonusStage(){
		// While tutoBonusC is 0 and the type is not Downtown, this picks the last tutorial entry
		// of the requested type. Otherwise it picks a random non-tutorial entry of that type; for
		// example, matches at indices 4 and 1 give temp [4, 1], and Range(0, 2) picks either. If
		// no tutorial entry matches, it falls through and returns 0.
		bool isTutorial = (PlayerPrefs.GetInt ("tutoBonusC", 0) == 0 && bonusCreate != eTypeBonusStage.bonusDowntown);
		if (isTutorial) { // bonus de tutorial
			for (int i = bonusStage.Length - 1; i >= 0; --i) {
				if (bonusStage[i].typeBonus == bonusCreate && bonusStage [i].isTutorial) {
					return i;
				}
			}
		} else{ 	// bonus que no son de tutorial
			System.Collections.Generic.List<int> temp = new System.Collections.Generic.List<int> ();
			for(int i = bonusStage.Length -1; i >= 0; --i){
				if (bonusStage [i].typeBonus == bonusCreate && bonusStage[i].isTutorial == false) {
					temp.Add (i);
				}
			}
			int randomIndex = UnityEngine.Random.Range (0, temp.Count);
			return temp [randomIndex];
		} 
		Debug.Log ("///////////// Couldn't find the correct bonus!!! Returning the first one \\\\\\\\\\\\\\ ");
		return 0;
	}
}
