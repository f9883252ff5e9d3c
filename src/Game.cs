/*
 * Runs one endless-run session as a scene-surviving singleton. FixedUpdate branches on GameState
 * to per-tick play, tutorial and lose handling, then steps the end screens through showcontinuar,
 * showreward and showgameover. Init resets per-run counters and rebuilds the player, guard and
 * Jaula. setInitGame then starts the intro animation, and after InitAnimationTime setPlay moves
 * the state to play or tutorial. Pickups and collisions flagged on the PlayerController drive
 * power-up timers and the score, which computeScore turns into a best score, coin stock and
 * achievement counts. changeGui swaps the Gui-tagged screens, loading GUIScene when a screen is
 * not in PrefabsList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DebugWrapper;

/// <summary>
/// Implements IBXListener so IxviRo can call the onAd and onConsentResult handlers. InitIxviRo
/// registers it and OnDestroy removes it.
/// </summary>
public class Game : MonoBehaviour, IBXListener
{
	/// <summary>
	/// Holds the first Game whose Awake ran; any later copy destroys its own GameObject.
	/// </summary>
	private static Game s_instance = null;
	/// <summary>
	/// Stays false until Start has finished, so a sceneLoaded event arriving before Start does not
	/// run LoadSceneIngame before the prefabs and spawner have been found.
	/// </summary>
	private bool started = false;

	#region ATTRIBUTES
	[SerializeField]
	public bool _debug = false;

	/// <summary>
	/// Scaled once in Start by ServerParameters.SpeedMultiplier read as a percentage, so a
	/// multiplier of 120 turns 15 into 18.
	/// </summary>
	[SerializeField]
	private float BaseRunSpeed = 15f;              //15
	[SerializeField]
	private float _maxRunSpeed = 40f;              //40
	[SerializeField]
	private float InAirDownSpeed;
	[SerializeField]
	private float MaxCrouchTimer;
	[SerializeField]
	private float JumpHeight;
	[SerializeField]
	private float PogoJumpHeight;
	[SerializeField]
	private float ShoesJumpHeight;
	[SerializeField]
	private float JetPackJumpHeight;
	[SerializeField]
	private float _jetPackSpeedFactor = 2f;        //2
	[SerializeField]
	private float _maxJetPackAcsendTime = 3f;       //3
	[SerializeField]
	private float MaxPogoJumpTimer;
	/// <summary>
	/// Not serialized: loadUpgradeLevels and UpdateMultiplierLevel set it to one plus the purchased
	/// "initialscoremultiplier" count, and updateTimers falls back to it whenever the multiplier
	/// power-up has run out.
	/// </summary>
	private float ScoreMultiplierLevel = 1f;            //1
	[SerializeField]
	private float GuardMinDistance;
	[SerializeField]
	private float GuardMaxDistanceToLose;
	[SerializeField]
	private float GuardMaxDistance;
	[SerializeField]
	private float MaxShoesTimer;
	[SerializeField]
	private float MaxJetPackJumpTimer;
	[SerializeField]
	private float MaxMagnetTimer;
	[SerializeField]
	private float MaxBoardTimer;
	[SerializeField]
	private float MaxScoreMultiplierTimer;

	[SerializeField]
	private float InitAnimationTime;

	[SerializeField]
	private float _guardNearMaxTimer = 3f;         //3

	[SerializeField]
	private SoundManager _sounds = null;
	[SerializeField]
	private MusicManager _music = null;

	[SerializeField]
	private int _rewardMultiplerCoins = 2;

	private int _coinsCount = 0;
	/// <summary>
	/// Seconds of magnet left, counted down by updateTimers each fixed step; getMagnet reports
	/// whether it is above zero.
	/// </summary>
	private float _magnetTimmer = 0f;
	private float _scoreMultiplierTimer = 0f;
	[SerializeField]
	private float _score = 0f;
	/// <summary>
	/// Base level reported to callers; _inGameScoreMultiplier is the factor addScore actually
	/// applies and is raised to UpgradedScoreMultiplierLevel while the power-up lasts.
	/// </summary>
	private float _scoreMultiplier;
	private float _inGameScoreMultiplier;
	/// <summary>
	/// Player z at the end of the previous tick; addScore scores the distance from here to the
	/// current z.
	/// </summary>
	private float _lastPlayerPositionZ = 0f;
	/// <summary>
	/// Starts at 1 in Init and grows by one on each continue, which sets the ruby cost in
	/// getRubiesToContinue.
	/// </summary>
	private int _runCount = 0;
	[SerializeField]
	private float _runSpeedFactor;
	/// <summary>
	/// Tutorial only: seconds left of pushing the player, guard and camera back after an unboarded
	/// front hit.
	/// </summary>
	private float _moveBackTimmer = 0f;
	/// <summary>
	/// Screen name stored by changeGui or setMainMenu just before they load another scene.
	/// </summary>
	private string _nextGui = string.Empty;

	/// <summary>
	/// These upgraded values are filled by loadUpgradeLevels and copied onto the player by
	/// setPlayerValues.
	/// </summary>
	[SerializeField]
	public float UpgradedMaxShoesTimer = 0f;
	[SerializeField]
	public float UpgradedMaxJetPackJumpTimer = 0f;
	[SerializeField]
	public float UpgradedMaxMagnetTimer = 0f;
	[SerializeField]
	public float UpgradedMaxBoardTimer = 0f;
	[SerializeField]
	public float UpgradedMaxScoreMultiplierTimer = 0f;
	[SerializeField]
	public float UpgradedScoreMultiplierLevel;

	private GameObject _player = null;
	private PlayerController _playerController = null;
	private GuardController _guardController = null;
	private GameObject _jaula = null;
	private CameraFollow _cameraController = null;
	private PrefabsList _prefabs = null;
	private ObjectSpawner _objectSpawner = null;
	private CoinPool _coinPool=null;
	private GuiTutorial _guiTutorial=null;

	/// <summary>
	/// Set when a jetpack is collected; updateTimers stops the power-up sound once the jetpack has
	/// ended, setPause stops it and setPlay from pause restarts it.
	/// </summary>
	private bool _deActivateJetpackSoundWhenFinish = false;
	private MaterialsController _materialsController=null;
	private float _deltaTime;
	/// <summary>
	/// Seconds spent in the lose state; past 2 the continue screen opens even if the guard has not
	/// reached the player.
	/// </summary>
	private float _loseTimer = 0f;
	public int timesRevivedWithAd = 0;
	/// <summary>
	/// True during a bonus stage (ActiveBonus): the speed factor is held at 1 and side hits without
	/// a board are ignored.
	/// </summary>
	private bool isBonus = false;
	private bool finishBonus = false;
	/// <summary>
	/// Set by SetContinue so the following setPlay shows GuiCountDown with slowed time instead of
	/// the HUD.
	/// </summary>
	private bool _showGuiCountDown = false;
	#endregion
	public static Game Instance { get { return s_instance; } }

	#region ACCESORS

	public float MaxRunSpeed
	{
		get { return _maxRunSpeed; }
	}

	public float JetPackSpeedFactor
	{
		get { return _jetPackSpeedFactor; }
	}

	public float MaxJetPackAcsendTime
	{
		get { return _maxJetPackAcsendTime; }
	}

	public float ScoreMultiplierLevelNoUpgraded
	{
		get { return ScoreMultiplierLevel; }
	}

	public float GuardNearMaxTimer
	{
		get { return _guardNearMaxTimer; }
	}

	public MusicManager Music
	{
		get { return _music; }

		set { _music = value; }
	}

	public SoundManager Sounds
	{
		get { return _sounds; }
	}

	public int numberCoins
	{
		get { return _coinsCount; }
	}

	public int RunCount
	{
		get { return _runCount; }
		set { _runCount = value; }
	}

	public GuardController GuardController
	{
		get { return _guardController; }
	}

	public ObjectSpawner objectSpawner
	{
		get { return _objectSpawner; }
	}

	/// <summary>
	/// Looked up with GetComponent on every read rather than cached.
	/// </summary>
	public FacebookManager FacebookManager
	{
		get { return GetComponent<FacebookManager>(); }
	}

	public bool NewRecord
	{
		get;
		set;
	}

	public bool SurpriseCollected
	{
		get;
		set;
	}

	public eSurpriseType SurpriseType
	{
		get;
		set;
	}

	public bool bonusSurpriseCollected
	{
		get;
		set;
	}

	public bool InstantiateEntranceBonus
	{
		get;
		set;
	}

	public eGameState GameState
	{
		get;
		set;
	}
	public bool IsBonus {get { return isBonus; }}
	public eTypeBonusStage lastBonus
	{
		get;
		set;
	}

	public int getRewardMultiplerCoins{get{return _rewardMultiplerCoins;}}

	public string nextGui {
		get{ return _nextGui; }
		set{ _nextGui = value; }
	}
	#endregion

	/// <summary>
	/// A duplicate created when a scene with this object loads again destroys itself, so the
	/// persistent instance keeps its run state. In debug mode InitIxviRo runs from Start instead.
	/// </summary>
	private void Awake()
	{
		//------------------- SINGLETON -------------------
		if(s_instance == null) 
		{
			s_instance = this;
			if (!_debug) {
				InitIxviRo();
			}
		}
		else 
		{
			Destroy(gameObject);
		}
		//------------------- SINGLETON -------------------
	}

	private void OnDestroy()
	{
		// Runs for duplicates too, so each destroyed instance unregisters itself; only the stored
		// instance clears s_instance.
		IxviRo.GetInstance().RemoveListener(this);

		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	void OnEnable() {
        //Register OnLevelFinishedLoading Function as a delegate of sceneLoaded Event 
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

	void OnDisable() {
       //Remove OnLevelFinishedLoading Function from sceneLoaded Event
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
		
	private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        // Reacts only to SceneIngame, which setMainMenu loads from GUIScene; LoadSceneIngame then
        // rebuilds the run and shows the menu.
        if (scene.name == "SceneIngame" && started) {
            LoadSceneIngame();
        }
    }

    /// <summary>
    /// Pausing during normal play opens the missions screen. In a bonus stage it does so only when
    /// the HUD clone is the only Gui-tagged object, so other bonus screens stay up. On resume the
    /// current language is applied again.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (GameState == eGameState.play && !isBonus)
            {
                setPause();
            }
            else if(GameState == eGameState.play && isBonus)
            {
                if (GameObject.Find("GuiHud(Clone)") &&
                    GameObject.FindGameObjectsWithTag("Gui").Length == 1)
                {
                    setPause();
                }
            }

        }
        else
        {
			IxviRo.GetInstance().SetApplicationLanguage(IxviRo.GetInstance().GetApplicationLanguage());
        }
    }

    /// <summary>
    /// Order matters: PrefabsList and ObjectSpawner must be found before Init uses them, and the
    /// speed scaling must happen before Init, whose createPlayer copies BaseRunSpeed onto the
    /// player.
    /// </summary>
    void Start ()
	{
		DontDestroyOnLoad(gameObject);
		Configuration.Instance.resetShowFacebookShare();
		if (_debug)
		{
			InitIxviRo();
		}
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		_objectSpawner = GameObject.Find("ObjectSpawner").GetComponent<ObjectSpawner>();

		// Both speeds use the same percentage, e.g. 80 gives 12 and 32 from 15 and 40, keeping the
		// cap's ratio; Start runs once on the persistent object, so the scaling is not repeated.
		BaseRunSpeed = BaseRunSpeed * (ServerParameters.Instance.SpeedMultiplier / 100f);
		_maxRunSpeed = _maxRunSpeed * (ServerParameters.Instance.SpeedMultiplier / 100f);

		Init();
		_music.setMenuMusic();
		_materialsController = GameObject.Find("MaterialsController").GetComponent<MaterialsController>();
		_materialsController.Init();

		Configuration.AddQuantitySession();
		started = true;
	}

	/// <summary>
	/// Resets all per-run state; depends on _prefabs and _objectSpawner set in Start. The player is
	/// created before calRunSpeedFactor reads its z, so a fresh run starts at factor 1.
	/// </summary>
	public void Init()
	{
		GameState = eGameState.wait;
		_sounds = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_music = GameObject.Find("SoundManager").GetComponent<MusicManager>();
		_coinsCount = 0;
		_score = 0f;
		_lastPlayerPositionZ = 0f;
		_magnetTimmer = 0f;
		_scoreMultiplier = ScoreMultiplierLevel;
		_inGameScoreMultiplier = _scoreMultiplier;
		_scoreMultiplierTimer = 0f;
		_runCount = 1;
		timesRevivedWithAd = 0;
		NewRecord = false;
		SurpriseCollected = false;
		InstantiateEntranceBonus = false;
		bonusSurpriseCollected = false;
		finishBonus = false;
		_loseTimer = 0f;
		_powerUpCount = 0;

		createPlayer();
		createGuard();
		// Reuses an existing Jaula and only restarts its intro animation.
		createJaula();

		calRunSpeedFactor();

		_objectSpawner.Init();
		_coinPool = _objectSpawner.GetComponent<CoinPool>();
		_cameraController = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
		_cameraController.Init();
		MissionManager.Instance.InitMissions();

		isBonus = false;
	}

	/// <summary>
	/// Runs from Awake or, in debug, early in Start, so in both paths ServerParameters is
	/// initialised before Start reads SpeedMultiplier.
	/// </summary>
	void InitIxviRo()
	{
		DebugWrapper.Debug2.Log ("InitIxviRo " + Time.realtimeSinceStartup);

		Debug.Log("---------________  INIT IXVIRO _________--------");
		if(IxviRo.GetInstance() != null)
		{
			IxviRo.GetInstance().AddListener(this);
			IxviRo.GetInstance().SetBannerPosition(1);
		}
		ServerParameters.Instance.Initialize();
		LoadMainMenu();
	}
	/// <summary>
	/// States are tested in separate ifs, so a change made earlier in the same tick is handled at
	/// once: when lose sets showcontinuar, the next branch immediately switches to wait and opens
	/// GuiContinue.
	/// </summary>
	void FixedUpdate()
	{
		_deltaTime = Time.fixedDeltaTime;

		if(GameState == eGameState.play)
		{
			play();
		}
		if(GameState == eGameState.tutorial)
		{
			playTutorial();
		}
		if(GameState == eGameState.lose)
		{
			lose();
		}
		if(GameState == eGameState.showcontinuar)
		{
			GameState = eGameState.wait;
			changeGui("GuiContinue");
		}

		// computeScore runs first because it sets NewRecord, which is read below. The screen then
		// chosen, by priority, is bonus box, surprise reward, new record or game over, each opened
		// 2 seconds later.
		if(GameState == eGameState.showreward)
		{
			computeScore();
			GameState = eGameState.wait;
			if(bonusSurpriseCollected)
			{
				Invoke("showBonusStage",2f); 
			}
			else if(SurpriseCollected)
			{
				Invoke("showRewards",2f);
			}
			else if(NewRecord)
			{
				Invoke("showNewRecord",2f);
			}
			else
			{
				Invoke("showGameOver",2f);
			}
		}

		// Reached one tick after showGameOver sets the state; wait prevents the screen from being
		// created again on later ticks.
		if(GameState == eGameState.showgameover)
		{
			GameState = eGameState.wait;
			changeGui("GuiGameOver");
			AnalyticsFPS.instance.StopFPSMeter();
		}
	}

	/// <summary>
	/// Moves player, guard and camera together by 30 units per second of fixed step; a 0.02 step
	/// moves each back 0.6.
	/// </summary>
	void moveBack()
	{
		float DIST = 30f;

		_player.transform.position -= Vector3.forward*DIST*_deltaTime;
		_guardController.transform.position -= Vector3.forward*DIST*_deltaTime;
		_cameraController.transform.position -= Vector3.forward*DIST*_deltaTime;
	}

	/// <summary>
	/// Like play, but an unboarded front hit sets one second of pushback instead of losing, and
	/// side hits do nothing.
	/// </summary>
	private void playTutorial()
	{
		updateTimers();
		calRunSpeedFactor();

		if(_moveBackTimmer > 0f)
		{
			_moveBackTimmer -= _deltaTime;
			moveBack();
		}
		else
		{
			_moveBackTimmer = 0f;
			if(_playerController.IsMovinBack)
			{
				_playerController.IsMovinBack = false;
			}
		}

		if(_playerController.FrontCollided)
		{
			if(_playerController.BoardTimer > 0f)
			{
				useBoard();
			}
			else
			{
				_moveBackTimmer = 1f;
				_playerController.IsMovinBack = true;
			}
		}
		else if(_playerController.SideCollided)
		{
		}

		// addScore returns without scoring while the tutorial is unfinished, yet the last z is
		// still tracked.
		addScore();
		_lastPlayerPositionZ = _player.transform.position.z;
	}

	/// <summary>
	/// The collision checks form an else-if chain, so only one kind is handled per tick, with front
	/// hits first.
	/// </summary>
	private void play()
	{
		updateTimers();
		calRunSpeedFactor();

		if(_playerController.FrontCollided)
		{
			if(_playerController.BoardTimer > 0f)
			{
				useBoard();
			}
			else
			{
				setFrontCollided();
			}
		}
		else if(_playerController.SideCollided)
		{
			// A running board absorbs side hits silently; outside that, side hits are ignored
			// during a bonus stage.
			if(_playerController.BoardTimer > 0f)
			{
            }
			else if(!isBonus)
            {
				setSideCollided();
			}
		}
		else if(_playerController.InFracturedHole)
		{
			// With a board running the flag is just cleared, so the player does not fall; the
			// exact comparison with 0 relies on BoardTimer being set to exactly 0 when it runs
			// out.
			if(_playerController.BoardTimer == 0f)
			{
				setInFracturedHole();
			}
			_playerController.InFracturedHole = false;
		}
		else if(_playerController.InHole)
		{
			// Clears the flag first so a hole triggers only once, then removes objects within 20
			// units and flashes the camera.
			_playerController.InHole = false;
			_objectSpawner.destroyAroundObjects(20);

			_cameraController.showDestello();
		}

		addScore();
		_lastPlayerPositionZ = _player.transform.position.z;
	}

	/// <summary>
	/// Scores the z distance covered since the last tick times the in-game multiplier; a jump over
	/// 10 units, such as a teleport on continue, scores nothing. Moving 0.5 with multiplier 3 adds
	/// 1.5.
	/// </summary>
	private void addScore()
	{
		if(!Configuration.Instance.getTutorialFinished())
			return;
		
		float _dist = Mathf.Abs(_player.transform.position.z - _lastPlayerPositionZ);
		float _addscore = (_dist > 10 ? 0 : _dist) * _inGameScoreMultiplier;
		_score += _addscore;

		MissionManager.Instance.AddScore(_addscore);
		GoogleGameEvents.AddDistance(Mathf.Round(_score));
	}

	/// <summary>
	/// Runs every tick while in the lose state. The run ends when the guard is within 0.01 of the
	/// player and the player is at its target z, or after 2 seconds; until then buses in the
	/// player's lane behind are removed.
	/// </summary>
	private void lose()
	{
		if(_playerController.InFracturedHole)
		{
			_cameraController.GameStarted = false;
		}
		_playerController.setLose();
		_guardController.setLose();
		_magnetTimmer = 0f;
		_loseTimer += _deltaTime;
		float _dist = (_player.transform.position - _guardController.transform.position).magnitude;
		if((_dist < 0.01f && _playerController.InTargetPosZ()) || _loseTimer > 2f)
		{
			_playerController.Atrapado = true;
			GameState = eGameState.showcontinuar;
		}
		else
		{
			_objectSpawner.destroyBackLaneBus(_player.transform.position);
		}
		_materialsController.InGame = false;
	}

	/// <summary>
	/// Each timer counts down by the fixed step and is clamped to 0 on the next tick: 0.01 left
	/// with a 0.02 step gives -0.01, then 0, and only then does the effect end.
	/// </summary>
	private void updateTimers()
	{
		if(_magnetTimmer > 0f)
		{
			_magnetTimmer -= _deltaTime;
		}
		else
		{
			_magnetTimmer = 0f;
			if(_playerController.Magnet)
			{
				_playerController.Magnet = false;
			}
		}

		if(_scoreMultiplierTimer > 0f)
		{
			_scoreMultiplierTimer -= _deltaTime;
		}
		else
		{
			// Reapplied on every tick while no multiplier is active, which also picks up a changed
			// ScoreMultiplierLevel.
			_scoreMultiplierTimer = 0f;
			_scoreMultiplier = ScoreMultiplierLevel;
			_inGameScoreMultiplier = _scoreMultiplier;
		}

		if(_playerController.getJetPackTimer() == 0f && !_playerController.JetpackJump && _deActivateJetpackSoundWhenFinish)
		{
			_deActivateJetpackSoundWhenFinish = false;
			_sounds.stopPowerUp();
		}
	}

	/// <summary>
	/// Speed grows by 0.0125 % per unit of z and is capped at MaxRunSpeed. With base 15 and max 40,
	/// z 8000 gives 2 (speed 30), while z 20000 would give 3.5 (52.5) and is capped to 40/15, about
	/// 2.67; the cap starts near z 13333.
	/// </summary>
	private void calRunSpeedFactor()
	{
		_runSpeedFactor = 1f + _player.transform.position.z*0.000125f;

		if(_runSpeedFactor * BaseRunSpeed > MaxRunSpeed)
		{
			_runSpeedFactor = MaxRunSpeed / BaseRunSpeed;
		}
	}
	/// <summary>
	/// Replaces the current player with the object PrefabsList.getPlayer returns for the configured
	/// character, placed at the origin.
	/// </summary>
	public void createPlayer()
	{
		Destroy(_player);
		_player = _prefabs.getPlayer(Configuration.Instance.getCharacterType());
		_player.transform.position = Vector3.zero;
		_player.transform.rotation = Quaternion.identity;
		_playerController = _player.GetComponent<PlayerController>();

		setPlayerValues();
	}

	/// <summary>
	/// Runs on creation and again in setPlay, so upgrade timers loaded by setInitGame reach the
	/// player before the run starts. Gravity is a fixed 36.
	/// </summary>
	void setPlayerValues()
	{
		_playerController.MaxShoesTimer = UpgradedMaxShoesTimer;
		_playerController.MaxJetpackJumpTimer = UpgradedMaxJetPackJumpTimer;
		_playerController.MaxBoardTimer = UpgradedMaxBoardTimer;
		_playerController.MaxJetpackJumpTimer = UpgradedMaxJetPackJumpTimer;

		_playerController.MaxPogoJumpTimer = MaxPogoJumpTimer;
		_playerController.MaxCrouchTimer = MaxCrouchTimer;
		_playerController.JumpHeight = JumpHeight;
		_playerController.PogoJumpHeight = PogoJumpHeight;
		_playerController.ShoesJumpHeight = ShoesJumpHeight;
		_playerController.JetpackJumpHeight = JetPackJumpHeight;
		_playerController.Gravity = 36f;
		_playerController.InAirDownSpeed = InAirDownSpeed;
		_playerController.BaseRunSpeed = BaseRunSpeed;
	}

	/// <summary>
	/// Always replaces the guard with a new instance at the origin with GameStarted off; callers
	/// position it and call setPlay afterwards.
	/// </summary>
	public void createGuard()
	{
		if(_guardController)
		{
			Destroy(_guardController.gameObject);
		}
		_guardController = Instantiate(_prefabs.getGuard(), new Vector3(0,0,0), Quaternion.identity).GetComponent<GuardController>();
		_guardController.GameStarted = false;

	}
	/// <summary>
	/// Instantiated only when none exists; setPlay destroys it, so the next Init creates a new one.
	/// </summary>
	private void createJaula()
	{
		if(!_jaula)
		{
			_jaula = Instantiate(_prefabs.Jaula, new Vector3(0,0,0), Quaternion.identity);
		}
		_jaula.GetComponent<Animation>().Play("intro-jaula");
	}

	/// <summary>
	/// Removes every Gui-tagged object, then looks the screen up in PrefabsList and then in
	/// GuiSceneController. If GuiSceneController is absent, the name is saved in nextGui, GUIScene
	/// is loaded and null is returned. Callers that use the result, such as the tutorial branch of
	/// setPlay and showBonusStage, depend on the screen being found.
	/// </summary>
	public GameObject changeGui(string pGui)
	{
		destroyGui();
		// The coroutine waits a frame, so it sees the GameState that callers like setPlay and
		// setPause set after calling changeGui.
		StartCoroutine(ChangeBannerState());

		GameObject _gui = _prefabs.getGui(pGui);
		if(_gui == null)
		{
			GameObject guiSceneController = GameObject.Find("GuiSceneController");
			if(guiSceneController != null)
			{
				_gui = guiSceneController.GetComponent<GuiSceneController>().getGui(pGui);
			}
			else
			{
				nextGui = pGui;
				SceneManager.LoadScene("GUIScene", LoadSceneMode.Single);
				return null;
			}
		}

		GameObject obj = Instantiate(_gui);
		//menu_analytics
		AnalyticsUtils.SaveScreen(pGui);
		return obj;
	}

	IEnumerator ChangeBannerState()
	{
		//hack para que no se muestre el banner cuando cambiamos a la escena del GUIScene que es donde esta el ad nativo.
		yield return null;
		if(GameState == eGameState.play || GameState == eGameState.tutorial)
		{
			IxviRo.GetInstance ().EnterGame();
		}
		else
		{
			IxviRo.GetInstance ().ExitGame();
		}
	}

	/// <summary>
	/// Unlike changeGui, keeps existing screens and never loads a scene; returns null when the
	/// screen is not found.
	/// </summary>
	public GameObject addGui(string pGui)
	{
		GameObject _gui = _prefabs.getGui(pGui);
		if(_gui == null)
		{
			GameObject guiSceneController = GameObject.Find("GuiSceneController");
			if(guiSceneController != null)
			{
				_gui = guiSceneController.GetComponent<GuiSceneController>().getGui(pGui);
			}
		}
		if(_gui != null)
		{
			
			//analytics
			AnalyticsUtils.SaveScreen(pGui);
			return Instantiate(_gui);
		}
		return null;
	}

	public void destroyGui()
	{
		GameObject[] _guiArray = GameObject.FindGameObjectsWithTag("Gui");
		for(int i=0;i<_guiArray.Length;i++)
		{
			Destroy(_guiArray[i]);
		}
		_guiArray = null;
	}

	/// <summary>
	/// A board is spent on the hit: its timer is zeroed, objects within 20 units are removed and
	/// the camera flashes.
	/// </summary>
	public void useBoard()
	{
		_playerController.BoardTimer = 0f;
		_objectSpawner.destroyAroundObjects(20);

		_cameraController.showDestello();
	}
	
	public void ShowDestelloCamera()
	{
		_cameraController.showDestello();
	}

	/// <summary>
	/// The hit ends the run only when the player's lead over the guard along z is below
	/// GuardMaxDistanceToLose; otherwise the guard sound plays a second later and the run goes on.
	/// </summary>
	private void setSideCollided()
	{
		_guardController.PlayerCollided = true;
		float Dist = _player.transform.position.z - _guardController.transform.position.z;

		if(Dist < GuardMaxDistanceToLose)
		{
			setLose();
			setAnimationLose();
		}else{
			Invoke("playGorilaSound",1f);
		}
		_sounds.PlayCharacterGolpe();

		if(_playerController.SideBusCollided)
			MissionManager.Instance.AddSideBusCollision();
	}

	void playGorilaSound()
	{
		_sounds.PlayGorilaAlcanza();
	}

	private void setIngameMusic()
	{
		_music.setFadeInInGameMusic();
	}

	/// <summary>
	/// With sound enabled, music is muted and the in-game music fades back in 2 seconds later,
	/// after the lose sound.
	/// </summary>
	private void setLose()
	{
		GameState = eGameState.lose;
		JPAnalyticsController.Instance.LevelDie("Endless");

		destroyGui();

		if(Configuration.Instance.getSound())
		{
			_music.setEnabled(false);
			Invoke("setIngameMusic",2f);
			_sounds.PlayLose();
		}
	}

	/// <summary>
	/// setLose comes first so the state is lose before the magnet and guard flags are changed.
	/// </summary>
	private void setFrontCollided()
	{
		setLose();

		_magnetTimmer = 0f;
		_playerController.Magnet = false;
		_guardController.PlayerCollided = true;
		setAnimationLose();
		_objectSpawner.destroyBackLaneBus(_player.transform.position);
		_guardController.FrontMovilBusCollided = _playerController.FrontMovilBusCollided;
		_sounds.PlayCharacterGolpe();
	}
	/// <summary>
	/// The camera stops following. A guard that is not yet in a hole and is below 0.5 is put on the
	/// ground, GuardMaxDistance further back along z.
	/// </summary>
	private void setInFracturedHole()
	{
		_cameraController.GameStarted = false;
		if(!_guardController.InFracturedHole)
		{
			if(_guardController.transform.position.y < 0.5f)
			{
				_guardController.transform.position = new Vector3(
					_guardController.transform.position.x
					,0
					,_guardController.transform.position.z - getGuardMaxDistance());
			}
		}
		_guardController.InFracturedHole = true;
	}

	/// <summary>
	/// Only shoes, jetpack and magnet count toward the power-up pickup total; types not listed are
	/// ignored.
	/// </summary>
	public void setCollectableCollided(ePowerUpType pType, Vector3 pPos, GameObject collectable)
	{
		
		switch(pType)
		{
			case ePowerUpType.coin:
				addCoin();
				break;
			case ePowerUpType.shoes:
				PickupPowerUp();
				setShoes();	
				break;
			case ePowerUpType.pogo:
				setPogo(pPos);
				break;
			case ePowerUpType.jetpack:
				PickupPowerUp();
				setJetPackJump();
				break;
			case ePowerUpType.magnet:
				PickupPowerUp();
				setMagnet();
				break;
			case ePowerUpType.scoremultiplier:
				setScoreMultiplier();
				break;
			case ePowerUpType.surprisebox:
				setSurpriseBoxCollected(); 
				break;
			case ePowerUpType.sidePogo:
				setPogo(pPos);
                getPlayerController().turnRight();
				break;
		}
	}

	/// <summary>
	/// Running total of counted pickups, reset in Init and reported on each pickup.
	/// </summary>
	int _powerUpCount;
	public void PickupPowerUp() {
		_powerUpCount++;
		GoogleGameEvents.PickUpPowerUp(_powerUpCount);
	}

	public void setCollectableBonusCollided(eTypeSurpriseBonus e)
	{
		switch(e)
		{
		case eTypeSurpriseBonus.bonusSurpriseBox:
			setBonusSurpriseBox();
			break;
		case eTypeSurpriseBonus.bonusSurpriseBoxDowntown:
			setBonusSurpriseBox();
			break;
		case eTypeSurpriseBonus.bonusBoard:
			setBonusBoard();
			break;
		}
	}

	/// <summary>
	/// Passes "boards" to MyStore.BuyProduct with 0f and reuses the magnet pickup sound.
	/// </summary>
	private void setBonusBoard()
	{
		MyStore.Instance.BuyProduct("boards",0f,null);
		_sounds.playPowerUp(ePowerUpType.magnet);
	}

	/// <summary>
	/// The flag makes the showreward step open the bonus surprise screen first; the ABonus on the
	/// BonusController-tagged object is told to continue.
	/// </summary>
	private void setBonusSurpriseBox()
	{
		bonusSurpriseCollected = true;
		_sounds.bonusCollectSurpriseBox();
		GameObject.FindGameObjectWithTag("BonusController").GetComponent<ABonus>().continueGame(true);
	}

	/// <summary>
	/// Two named player clones always use the first lose animation; the others pick either with
	/// equal chance (Random.Range's int upper bound is exclusive). The guard mirrors the choice.
	/// </summary>
	void setAnimationLose()
	{
		PlayerAnimator _animator = _player.GetComponent<PlayerAnimator>();
		if(_player.name.Equals("Player9(Clone)") || _player.name.Equals("Player11(Clone)"))
		{
			_animator.AnimationLose2 = false;
		}
		else
		{
			_animator.AnimationLose2 = ((Random.Range(0, 2) == 0) ? true : false);
		}
		_guardController.AnimationLose2 = _animator.AnimationLose2;
	}

	public void setCharacterSelection()
	{
		changeGui("GuiCharacterSelection2");
	}

	public void setBoardSelection()
	{
		changeGui("GuiBoardSelection2");
	}

	public void setConsumableStore()
	{
		changeGui("GuiConsumableStore");
	}

	public void setStore()
	{
		changeGui("GuiIAPStore");
	}

	/// <summary>
	/// From GUIScene this loads SceneIngame; OnLevelFinishedLoading then calls LoadSceneIngame,
	/// whose Init and second setMainMenu call reach changeGui in SceneIngame.
	/// </summary>
	public void setMainMenu()
	{
		MissionManager.Instance.ActivateGameMissions();
		if(SceneManager.GetActiveScene().name == "GUIScene")
		{
			Game.Instance.nextGui = "GuiMainMenu";
			SceneManager.LoadScene("SceneIngame", LoadSceneMode.Single);
		}
		else
		{
			changeGui("GuiMainMenu");
		}
	}

	void showRewards()
	{
		changeGui("GuiRewards");
	}

	void showNewRecord()
	{
		changeGui("GuiNewRecord");
	}

	/// <summary>
	/// Passes the surprise and record flags on so the bonus screen knows what follows it.
	/// </summary>
	void showBonusStage()
	{
		var go = Game.Instance.changeGui("GuiBonusSurpriseBox");

		GuiBonusSurpriseBox guiBonusSurpriseBox = go.GetComponent<GuiBonusSurpriseBox>();
		guiBonusSurpriseBox.isReward = SurpriseCollected;
		guiBonusSurpriseBox.newRecord = NewRecord;
	}

	/// <summary>
	/// Only sets the state; the next FixedUpdate opens GuiGameOver and stops the FPS meter.
	/// </summary>
	void showGameOver()
	{
		GameState = eGameState.showgameover;
	}

	/// <summary>
	/// Invoked by name from setInitGame after InitAnimationTime. An unfinished tutorial gives the
	/// tutorial screen with the HUD added beside it.
	/// </summary>
	public void setPlay()
	{
		_loseTimer = 0f;

		Destroy(_jaula);

		if(Configuration.Instance.getTutorialFinished())
		{
			if(_showGuiCountDown)
			{
				_showGuiCountDown = false;
				// se llama aqui ya que o sino algunos objetos que lo usan estan inactivos.
				Time.timeScale = 0.15f;
				changeGui("GuiCountDown");
			}
			else
			{
				changeGui("GuiHud");
			}
			GameState = eGameState.play;
		}
		else
		{
			// el tutorial lo invoca directamente pero hay que agregar con destroy al guihud.
			_guiTutorial = changeGui("GuiTutorial").GetComponent<GuiTutorial>();
			addGui("GuiHud");
            GameState = eGameState.tutorial;
		}
		setPlayerValues();
		_playerController.setPlay(false);
		_guardController.setPlay();
		_cameraController.setPlay();
	}
	/// <summary>
	/// Sets time scale to 1.1 first, unless the countdown lowers it. fromBonus skips the HUD;
	/// fromPause only resumes the player and restarts a jetpack sound, while other calls reset
	/// player, guard and camera for a continue.
	/// </summary>
	public void setPlay(bool fromPause, bool fromBonus)
	{
		Time.timeScale = 1.1f;
		_loseTimer = 0f;

		Destroy(_jaula);

		if(Configuration.Instance.getTutorialFinished())
		{
			if(_showGuiCountDown)
			{
				_showGuiCountDown = false;
				// se llama aqui ya que o sino algunos objetos que lo usan estan inactivos.
				Time.timeScale = 0.15f;
				changeGui("GuiCountDown");
			}
			else if(!fromBonus)
			{
				changeGui("GuiHud");
			}
			GameState = eGameState.play;
		}
		else
		{
			// el tutorial lo invoca directamente pero hay que agregar con destroy al guihud.
			_guiTutorial = changeGui("GuiTutorial").GetComponent<GuiTutorial>();
			addGui("GuiHud");
			GameState = eGameState.tutorial;
		}

		if(fromPause)
		{
			if(_deActivateJetpackSoundWhenFinish)
			{
				_sounds.playPowerUp(ePowerUpType.jetpack);
			}
		}
		if(!fromPause)
		{
			setPlayerValues();
			_playerController.setPlay(false);
			_guardController.setPlay();
			_cameraController.setPlayContinue();
		}
		else
		{
			_playerController.setPlay(true);
		}
	}

	/// <summary>
	/// Upgrade levels are loaded here, before the delayed setPlay copies them onto the player
	/// through setPlayerValues.
	/// </summary>
	public void setInitGame()
	{
		// A missing key reads as 2; only a stored 1 is changed.
		if (PlayerPrefs.GetInt("VsGame", 2) == 1) {
            PlayerPrefs.SetInt("VsGame", 2);
        }
        
		loadUpgradeLevels ();
		IxviRo.GetInstance().EnterGame();
		MissionManager.Instance.ActivateGameMissions();
		_music.setInGameMusic();
		destroyGui();
		_playerController.setInitGameAnimation();
		_cameraController.setInitGameAnimation();
		Invoke("setPlay",InitAnimationTime);
		_jaula.GetComponent<Animation>().Play("arranca-jaula");
	
		//analytics
		AnalyticsFPS.instance.StartFPSMeter();
		JPAnalyticsController.Instance.LevelStart("Endless");
	}

	/// <summary>
	/// The state is set to pause after changeGui, so the banner coroutine sees pause on the next
	/// frame; frames still run at time scale 0.
	/// </summary>
	public void setPause()
	{
		MissionManager.Instance.Save(false);
		changeGui("GuiMissions");
		Time.timeScale = 0f;
		if(_deActivateJetpackSoundWhenFinish)
		{
			_sounds.stopPowerUp();
		}
		GameState = eGameState.pause;
	}

	/// <summary>
	/// Two purchased multipliers give level 3 and an upgraded level of 6.
	/// </summary>
	public void UpdateMultiplierLevel()
	{
		ScoreMultiplierLevel = 1 + MyStore.Instance.getProductCount("initialscoremultiplier");
		_scoreMultiplier = ScoreMultiplierLevel;
		UpgradedScoreMultiplierLevel = ScoreMultiplierLevel * 2;
	}

	/// <summary>
	/// Each upgrade in stock adds 5 seconds: a base magnet time of 10 with stock 2 becomes 20. The
	/// multiplier power-up always doubles the base level.
	/// </summary>
	void loadUpgradeLevels()
	{
		float DELTAUPGRADE = 5f;
		ScoreMultiplierLevel = 1 + MyStore.Instance.getProductCount("initialscoremultiplier");
		_scoreMultiplier = ScoreMultiplierLevel;
		UpgradedMaxShoesTimer = MaxShoesTimer + DELTAUPGRADE * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.shoes).stock;
		UpgradedMaxMagnetTimer = MaxMagnetTimer + DELTAUPGRADE * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.magnet).stock;
		UpgradedMaxJetPackJumpTimer = MaxJetPackJumpTimer + DELTAUPGRADE * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.jetpack).stock;
		UpgradedMaxBoardTimer =MaxBoardTimer + DELTAUPGRADE * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.board).stock;
		UpgradedMaxScoreMultiplierTimer = MaxScoreMultiplierTimer + DELTAUPGRADE * MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.scoremultiplier).stock;
		UpgradedScoreMultiplierLevel = ScoreMultiplierLevel*2;
	}

	/// <summary>
	/// The score is floored, and only a strictly higher value is a new record. Coins collected this
	/// run are added to the stored coin stock before missions and store are saved.
	/// </summary>
	void computeScore()
	{
		int _bestScore = Configuration.Instance.getBestScore();
		int _newScore = Mathf.FloorToInt(this._score);
		if(_newScore > _bestScore){
			NewRecord = true;
			Configuration.Instance.reportScore(_newScore);
		}

		Configuration.Instance.addGameRun();
		GoogleServiceManager.instance.ReportScore( Mathf.RoundToInt(_newScore) , "YOUR_LEADERBOARD_ID", null );

		checkAchievements();

		MyStore.Instance.FindCoin().stock += _coinsCount;
		MissionManager.Instance.Save(true);
		MyStore.Instance.Save();
	}

	/// <summary>
	/// One point per 10 units of z and per 10 coins, floored: z 1234 gives 123 and 57 coins give 5;
	/// each value goes to several achievement counters.
	/// </summary>
	void checkAchievements()
	{
		int _distanceAchievementPoints = (int)Mathf.Floor(_player.transform.position.z * 0.1f);
		int _coinAchievementPoints = (int)Mathf.Floor(_coinsCount * 0.1f);
		GoogleServiceManager.instance.IncrementAchievement( "YOUR_ACHIEVEMENT_ID_1", _distanceAchievementPoints, null );
		GoogleServiceManager.instance.IncrementAchievement( "YOUR_ACHIEVEMENT_ID_2", _distanceAchievementPoints, null );
		GoogleServiceManager.instance.IncrementAchievement( "YOUR_ACHIEVEMENT_ID_3", _distanceAchievementPoints, null );

		GoogleServiceManager.instance.IncrementAchievement( "YOUR_ACHIEVEMENT_ID_4", _coinAchievementPoints, null );
		GoogleServiceManager.instance.IncrementAchievement( "YOUR_ACHIEVEMENT_ID_5", _coinAchievementPoints, null );

	}

	/// <summary>
	/// Init replaces the guard and resets the run before setInitGame starts it again.
	/// </summary>
	public void setRestart()
	{
		_guardController.transform.position = _playerController.transform.position - Vector3.forward*GuardMaxDistance;
        Init();
		setInitGame();
	}

	// Rubies para seguir: se doblan con cada continuacion de la partida.
	public int getRubiesToContinue()
	{
		// Run count 1 costs 1, 2 costs 2, 3 costs 4.
		return 1 << (_runCount - 1);
	}

	/// <summary>
	/// Must be called before computeScore to reach the stored stock.
	/// </summary>
	public void DoubleCoins()
	{
		_coinsCount = (_coinsCount*2);
	}

	/// <summary>
	/// A revive item is used and saved; otherwise the continue counts as an ad revive.
	/// </summary>
	public void SetContinue(bool pUseRevive)
	{
		if(pUseRevive)
		{
			MyStore.Instance.useProduct("revives");
			MyStore.Instance.Save();
			JPAnalyticsController.Instance.LevelRevive("Revive");
		}
		else
		{
			timesRevivedWithAd ++;
			JPAnalyticsController.Instance.LevelRevive("Video");
		}

		SetContinue();
	}

	/// <summary>
	/// Clears objects within 20 units, moves the player back past holes, puts it on the surface and
	/// snaps it to a lane, then builds a new guard GuardMaxDistance behind it and resumes with the
	/// countdown.
	/// </summary>
	private void SetContinue()
	{
		IxviRo.GetInstance().EnterGame();

		_runCount ++;
		_objectSpawner.destroyAroundObjects(20);
		Vector3 _pos = _player.transform.position;
		_pos.z = getPositionZRevivePlayer(_pos);
		_pos.y = getPositionYRevivePlayer(_pos);
		// x above 2 snaps to 3, below -2 to -3, anything else to 0: 2.5 gives 3, 1.9 gives 0.
		if(_pos.x>2)
		{
			_pos.x=3;
		}
		else if (_pos.x <-2)
		{
			_pos.x=-3;
		}
		else
			_pos.x=0;


		_playerController.setPlayContinue();
		_player.transform.position = _pos;
		createGuard();
		_guardController.setPlay();

		_guardController.transform.position = _playerController.transform.position - Vector3.forward*GuardMaxDistance;

        _showGuiCountDown = true;
		setPlay(false,false);
	}

	/// <summary>
	/// Steps 25 units back and casts 6 units down from height 2; a FracturedTrigger hit retries
	/// from a point 25 further back, and that call subtracts another 25. From z 500, 475 is tested
	/// first; if it is over a hole, 425 is tested next.
	/// </summary>
	private float getPositionZRevivePlayer(Vector3 origen)
	{
		float value = origen.z - 25f;
		Vector3 _originHit = new Vector3(origen.x,2f,value);
		RaycastHit[] _hits = Physics.RaycastAll(_originHit,Vector3.down,6);
		for(int i=0;i<_hits.Length;i++)
		{
			if(_hits[i].transform.tag == "FracturedTrigger")
			{
				value = getPositionZRevivePlayer(new Vector3(origen.x,origen.y,value - 25f));
				break;
			}
		}

		return value;
	}

	/// <summary>
	/// An Obstacle hit within 3 units below a point 2 above the player gives that surface's height.
	/// Otherwise a ray from 17 down to -21 is used: first the lowest hit above the player's y minus
	/// 1, or, if none, the highest hit below it. With y 0 and hits at 4 and 0 the result is 0; with
	/// only -5 it is -5; with no hits it is -30.
	/// </summary>
	public float getPositionYRevivePlayer(Vector3 origen)
	{
		float value = 0f;
		Vector3 _originHit = origen + Vector3.up *2f;

		RaycastHit[] _hits = Physics.RaycastAll(_originHit,Vector3.down, 3f, 1 << LayerMask.NameToLayer("Obstacle"));
		if(_hits.Length>0)
		{
			value = _hits[0].point.y;
		}
		else
		{
			_originHit = origen;
			_originHit.y = 17;

			_hits = Physics.RaycastAll(_originHit ,Vector3.down ,38f);

			float auxValue = _originHit.y;
			value = origen.y - 1;
			// Buscar los raycast mas altos pero que no sean mas de 1 metro que el origen desde donde sale el raycast
			for(int i=0;i<_hits.Length;i++)
			{
				if(auxValue > _hits[i].point.y)
				{
					if(value < _hits[i].point.y)
					{
						auxValue = _hits[i].point.y;
					}
				}
			}

			// auxValue still at 17 means no hit was above the player's y minus 1.
			if(auxValue == 17)// en caso que no hayan pasado el filtro de ser < 0 buscar el mas bajo.
			{
				auxValue = -30;
				for(int i=0;i<_hits.Length;i++)
				{
					if(auxValue < _hits[i].point.y)
					{
						if(value > _hits[i].point.y)
						{
							auxValue = _hits[i].point.y;
						}
					}
				}
			}

			value = auxValue;
		}

		return value;
	}

    /// <summary>
    /// Quitting is replaced by the native ad screen only when the server flag is set, an ad is
    /// available and no "removeads" is in stock.
    /// </summary>
    public void QuitGame()
    {
		if(ServerParameters.Instance.ShowExitPopup && IxviRo.GetInstance().IsNativeAdAvailableToShow() && MyStore.Instance.FindProduct("removeads").stock == 0)
		{
                addGui("GuiAdsNative");
		}
		else 
		{
			Application.Quit();
		}
    }
	
	/// <summary>
	/// Called after SceneIngame reloads: rebuilds the run and shows the main menu.
	/// </summary>
	public void LoadSceneIngame()
	{
		Init();
		setMainMenu();
		MissionManager.Instance.ActivateGameMissions();
		_music.setMenuMusic();
	}
	
	public void LoadStoreIngame()
	{
		Init();
		Game.Instance.setStore();
		_music.setMenuMusic();
	}

	public float getBaseRunSpeed()
	{
		return BaseRunSpeed;
	}

	/// <summary>
	/// The bonus stage runs at a fixed factor of 1.
	/// </summary>
	public float getRunSpeedFactor()
	{
		if(isBonus)
			return 1;
		else
			return _runSpeedFactor;
	}

	public float getInAirDownSpeed()
	{
		return InAirDownSpeed;
	}

	public float getJumpHeight()
	{
		return JumpHeight;
	}

	public float getPogoJumpHeight()
	{
		return PogoJumpHeight;
	}

	public float getMaxPogoJumpTimer()
	{
		return MaxPogoJumpTimer;
	}

	public float getShoesJumpHeight()
	{
		return ShoesJumpHeight;
	}

	public float getMaxShoesTimer()
	{
		return UpgradedMaxShoesTimer;
	}

	public float getMaxBoardTimer()
	{
		return MaxBoardTimer;
	}

	public float getJetPackJumpHeight()
	{
		return JetPackJumpHeight;
	}

	public float getMaxJetPackJumpTimer()
	{
		return UpgradedMaxJetPackJumpTimer;
	}

	public float getGuardMaxDistance()
	{
		return GuardMaxDistance;
	}

	public float getGuardMinDistance()
	{
		return GuardMinDistance;
	}

	public PrefabsList getPrefabsList()
	{
		return _prefabs;
	}

	public GameObject getPlayer()
	{
		return _player;
	}

	public PlayerController getPlayerController()
	{
		return _playerController;
	}

	public CoinPool getCoinPool()
	{
		return _coinPool;
	}


	/// <summary>
	/// Without a tutorial screen, play simply starts.
	/// </summary>
	public void setTutorialNextState(eTutorialState pState)
	{
        if (_guiTutorial != null)
            _guiTutorial.NextState(pState);
        else
           GameState = eGameState.play;

	}

	public int getCoinsCount()
	{
		return _coinsCount;
	}

	public void ShowDestello()
	{
		_cameraController.showDestello();
	}

	/// <summary>
	/// Extra events fire when a jetpack or magnet is active at the time of pickup.
	/// </summary>
	public void addCoin()
	{
		_coinsCount ++;
		_sounds.playCoin();
		_playerController.DestelloCoins();
		MissionManager.Instance.AddCoin();

		if(getJetPackTimer() > 0)
			GoogleGameEvents.CoinCollectedJetPack();
		if(getMagnetTimer() > 0)
			GoogleGameEvents.CoinCollectedMagnet();

		GoogleGameEvents.CoinCollected(_coinsCount);

	}

	/// <summary>
	/// A new magnet restarts the full upgraded duration rather than adding to what is left.
	/// </summary>
	private void setMagnet()
	{
		_magnetTimmer = UpgradedMaxMagnetTimer;
		_playerController.Magnet = true;
		_sounds.playPowerUp(ePowerUpType.magnet);
		MissionManager.Instance.AddMagnet();
	}

	/// <summary>
	/// The jetpack's duration is kept by the player controller; the flag lets updateTimers stop its
	/// sound.
	/// </summary>
	private void setJetPackJump()
	{
		_playerController.JetpackJump = true;
		_objectSpawner.setSpawnJetPackCoins();
		_deActivateJetpackSoundWhenFinish = true;
		_sounds.playPowerUp(ePowerUpType.jetpack);
	}

	/// <summary>
	/// Each box draws a new type, so the last box collected decides the reward.
	/// </summary>
	private void setSurpriseBoxCollected()
	{
		SurpriseCollected = true;
		
		SurpriseType = new SurpriseManager().CalcSurprise();
				
		_sounds.playPowerUp(ePowerUpType.surprisebox);
		MissionManager.Instance.AddSurpriseBox();
	}

	/// <summary>
	/// Ignored while a jetpack is active; pogo coins start at the pickup's x with the player's y
	/// and z.
	/// </summary>
	private void setPogo(Vector3 pPos)
	{
		if(_playerController.getJetPackTimer() == 0f)
		{
			_playerController.PogoJump = true;
			_objectSpawner.setSpawnPogoCoins(new Vector3(pPos.x,_player.transform.position.y,_player.transform.position.z));
			_sounds.playPowerUp(ePowerUpType.pogo);
			MissionManager.Instance.AddPogo();
		}
	}

	private void setShoes()
	{
		_playerController.ShoesTimer = UpgradedMaxShoesTimer;
		_sounds.playPowerUp(ePowerUpType.shoes);
		MissionManager.Instance.AddShoes();
	}

	/// <summary>
	/// Durations stack: 8 seconds left plus 20 gives 28. The level is set to the upgraded value and
	/// does not stack.
	/// </summary>
	private void setScoreMultiplier()
	{
		_scoreMultiplierTimer = _scoreMultiplierTimer + UpgradedMaxScoreMultiplierTimer;
		_inGameScoreMultiplier = UpgradedScoreMultiplierLevel;
		_sounds.playPowerUp(ePowerUpType.scoremultiplier);
		MissionManager.Instance.AddMultiplier();
	}

	public void destroyMovilBus(float pPosZ)
	{
		_objectSpawner.destroyMovilBus(pPosZ);
	}

	public void destroyMovilBus(float pPosZ, Vector3 position)
	{
		_objectSpawner.destroyMovilBus(pPosZ, position);
	}

	public void destroyObjects(int pDistance)
	{
		_objectSpawner.destroyAroundObjects(pDistance);
	}

	public void destroyObjects(int pDistance, Vector3 position)
	{
		_objectSpawner.destroyAroundObjects(pDistance, position);
	}

	public void destroyObjects(int pDistance, bool pDestroyMonoriel)
	{
		_objectSpawner.destroyAroundObjects(pDistance,pDestroyMonoriel);
	}

	public void destroyObjects(int pDistance, bool pDestroyMonoriel, Vector3 position)
	{
		_objectSpawner.destroyAroundObjects(pDistance, pDestroyMonoriel, position);
	}

	public GameObject getObstaclesRoot()
	{
		return _objectSpawner.ObstaclesRoot;
	}

	public bool getMagnet()
	{
		return _magnetTimmer>0;
	}

	public float getMagnetTimer()
	{
		return _magnetTimmer;
	}

	public float getBoardTimer()
	{
		return _playerController.BoardTimer;
	}

	public float getScoreMultiplier()
	{
		return _scoreMultiplier;
	}

	public float getInGameScoreMultiplier()
	{
		return _inGameScoreMultiplier;
	}

	public float getScoreMultiplierTimer()
	{
		return _scoreMultiplierTimer;
	}


	public float getJetPackTimer()
	{
		return _playerController.getJetPackTimer();
	}

	public float getShoesTimer()
	{
		return _playerController.ShoesTimer;
	}

	/// <summary>
	/// Truncates toward zero.
	/// </summary>
	public int getScore()
	{
		return (int)_score;
	}

	// uso solo para el tutorial
	public bool getExisteSurpriseBox()
	{
		return _objectSpawner.getExisteSurpriseBox();
	}

	public Transform getPowerUpsRoot()
	{
		return _objectSpawner.getPowerUpsRoot();
	}

	/// <summary>
	/// The main menu appears 2.4 seconds after startup.
	/// </summary>
	void LoadMainMenu()
	{
		if(!_prefabs)
		{
			_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		}

		Invoke("setMainMenu", 2.4f);
	}

	#region MyRegion

	public void onAdLoadClosed()
	{}
	public void onAdWinClosed()
	{
	}

	public void onAdLoseClosed()
	{}

	public void onAdRewardedClosed(bool success)
	{}

	public void onAdExitClosed()
	{}

	/// <summary>
	/// Acts only when consent changed: revoked consent first signs out, then restarts if asked;
	/// granted consent restarts directly if asked.
	/// </summary>
	public void onConsentResult(bool hasChanged, bool actualValue, bool restartApp)
	{
		Debug.Log("onConsentResult : " + hasChanged + "+" + actualValue + "+" + restartApp);
		if(hasChanged)
		{
			if(!actualValue)
			{
				GoogleServiceManager.instance.SignOut(delegate() {
					if(restartApp)
						IxviRo.GetInstance().restartApp();
				});
			}
			else
			{
				if(restartApp)
					IxviRo.GetInstance().restartApp();

			}
		}
	}
	#endregion MyRegion

	//To bonusspecial
	public void setShowReward()
	{
		// Picked up by FixedUpdate's showreward branch on the next fixed step.
		Instance.GameState = eGameState.showreward;
	}

	/// <summary>
	/// Strings no longer than pDivisor are returned as they are. Otherwise words are joined by
	/// spaces until the text length plus the next word reaches pDivisor times the line number, and
	/// that word starts a new line. "aa bbb cc" with 4 becomes "aa\nbbb\ncc": 5 is not below 4,
	/// then 8 is not below 8.
	/// </summary>
	public string DividirTexto(string _pal, int pDivisor){
		string frase = string.Empty;
		if( _pal.Length > pDivisor ){
			float _divisorF = _pal.Length/pDivisor;
			int _intNueva = 0;
			char[] delimiterChars = {' '};
			string[] palabras = _pal.Split(delimiterChars);
			int _divisor = 1;
			for (int z = 0; z < palabras.Length; z++){
				_intNueva = frase.Length;
				_intNueva += palabras[z].Length;
				if(_intNueva < pDivisor * _divisor){
					if(frase == string.Empty){
						frase = palabras[z];
					}else{
						frase = frase + " " + palabras[z];
					}
				}else{
					if(_divisor > 0){
						frase = frase + "\n" + palabras[z];
					}
					_divisor ++;
				}
			}
			_pal = frase;
		}
		return _pal;
	}

	/// <summary>
	/// Resets the last z so switching stages does not score the jump in position.
	/// </summary>
	public void ActiveBonus(bool value)
	{
		isBonus = value;
		_lastPlayerPositionZ = _player.transform.position.z;
	}

	/// <summary>
	/// The jetpack timer is left as it is.
	/// </summary>
	public void restartPowerUps()
	{
		_magnetTimmer = 0f;
		_playerController.ShoesTimer = 0f;
		_playerController.BoardTimer = 0f;
		_scoreMultiplierTimer = 0f;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay does not elapse while time scale is 0.
	/// </summary>
	public void invokeGui(string namegui, float time)
	{
		StartCoroutine(enumeratorInvokeGui(namegui,time));
	}

	IEnumerator enumeratorInvokeGui(string namegui, float time)
	{
		yield return new WaitForSeconds(time);
		changeGui(namegui);
	}
}
