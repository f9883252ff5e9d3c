/*
 * Drives a third-person camera that trails the player along z and eases its height, side offset,
 * distance, field of view and rotation toward targets each physics step. FixedUpdate does nothing
 * until GameStarted is set; setPlay or setPlayContinue set it after snapping the camera behind the
 * player, and Init clears it and parks the camera at a fixed pose. The private position vector is
 * the shared state: FixedUpdate, setPlay, setPlayContinue and ForceChangePosition all write it,
 * and FixedUpdate copies it to the transform. While the player is jetpack jumping, the camera uses
 * separate distance, height and field of view targets.
 */
using UnityEngine;

// Class for all actions made with camera
public class CameraFollow : MonoBehaviour {
    [SerializeField] private bool _debug;

	[SerializeField] private LayerMask _layerGround;
	/// <summary>
	/// _currentDistance and _currentFov are eased toward their targets each step, while
	/// _currentHeight is assigned outright.
	/// </summary>
	private float _currentDistance, _currentHeight, _currentFov;
	public float distance = 10.0f;
	public float height = 5.0f;
	[SerializeField] private float heightDamping = 2.0f;

	public float distanceJetPack = 10.0f;
	[SerializeField] private float heightJetPack = 2.0f;
    private float fovJetPack = 95;


    [SerializeField] private PlayerController _player;
	public PlayerController ControllerPlayer{ get { return _player; } }

    [SerializeField] private Transform _destelloBoard;
    [SerializeField] private float _destelloBoardMaxTimer;
    private float _destelloBoardTimer;

    private float fov = 45;

	private Camera _camera;
	/// <summary>
	/// Target position kept apart from transform.position so x and y can lag behind the player; z
	/// is recomputed from the player every step.
	/// </summary>
	private Vector3 position;

	/// <summary>
	/// Set when an airborne player leaves the band from 0.45 times height to height below the
	/// camera, and cleared on landing; while it is set, y keeps chasing the player.
	/// </summary>
	private bool following;


	public bool GameStarted { get; set; }

	void Awake(){
		_camera = GetComponent<Camera> ();
		following = false;
		_currentDistance = distance;
		_currentHeight = height;
		_currentFov = fov;
		_destelloBoardTimer = 0;
	}

	void Start () {
		// A Unity object compares to false when it is unassigned or destroyed, so this falls back
		// to the game's player lookup.
		if(_player == false)
		{
			_player = Game.Instance.getPlayerController();

		}
	}
    private float _deltaTime;
    void FixedUpdate(){

        _deltaTime = Time.fixedDeltaTime;

		// Retries the lookup and skips the whole step until a player exists, so the code below
		// never runs without one.
		if(_player == false)
		{
			_player = Game.Instance.getPlayerController();
			return;
		}
        if (_destelloBoardTimer > 0) {
            _destelloBoardTimer -= _deltaTime;
        }
		// With _debug on, or before the game starts, the camera is left where it is.
		if (!_debug && GameStarted) {
            
			if(_player.CharacterState == eCharacterState.JetPackJumping){
				// Increase height
                _currentFov = Mathf.Lerp(_currentFov, fovJetPack, heightDamping * _deltaTime);
                _currentDistance = Mathf.Lerp(_currentDistance, distanceJetPack,heightDamping * _deltaTime);
				_currentHeight = heightJetPack;
				position.y = Mathf.Lerp (position.y, _player.transform.position.y + _currentHeight, heightDamping * _deltaTime);
			}else{
                _currentFov = Mathf.Lerp(_currentFov, fov, heightDamping * _deltaTime);
                _currentDistance = Mathf.Lerp(_currentDistance, distance, heightDamping * _deltaTime);
				_currentHeight = height;
				if(_player.getIsGrounded ()){
					following = false;
				}else if((position.y - _player.transform.position.y) < height * 0.45f || (position.y - _player.transform.position.y) > height){
					following = true;
				}
				if (following || _player.getIsGrounded () ) {
					position.y = Mathf.Lerp (position.y, _player.transform.position.y + _currentHeight, heightDamping * _deltaTime);
				}	
			}
            
			// Casts from 0.4 above the player toward the camera's intended height; a ground hit
			// whose normal faces down pulls y to 0.4 below the hit point at five times the usual
			// rate.
			RaycastHit hit;
			Vector3 temp = transform.position;
			temp.y = _player.transform.position.y + _currentHeight;
			Vector3 direction = temp - _player.transform.position;

			Vector3 start = _player.transform.position + Vector3.up * 0.4f;
			Vector3 endPos = _player.transform.position + Vector3.up * 0.4f;
			endPos.z = transform.position.z;

			Vector3 direcCorrect = direction;
			direcCorrect.z = 0;
			if(Physics.Raycast (new Ray(start, direction), out hit, direction.magnitude, _layerGround)){
				if(hit.normal.y < 0){
                        position.y = Mathf.Lerp(position.y,  hit.point.y - 0.4f, heightDamping * 5 * _deltaTime);
				}	
			}
			// x tracks only 80% of the player's x, so at player x 2.5 the camera aims for 2.0.
			position.x = Mathf.Lerp (position.x, _player.transform.position.x * 0.8f, heightDamping * 2 * _deltaTime);
			position.z = _player.transform.position.z - _currentDistance;
			transform.position = position;
            transform.rotation = Quaternion.Slerp(transform.rotation, calcLookRoration(),heightDamping * 0.7f * _deltaTime);
			_camera.fieldOfView = _currentFov;
		}
	}

	/// <summary>
	/// Aims at a point 2.5 above the player, at the player's z and the camera's own target x, so
	/// once position is applied the view has no sideways turn.
	/// </summary>
	private Quaternion calcLookRoration(){
		Vector3 des = new Vector3(position.x, _player.transform.position.y + 2.5f, _player.transform.position.z);
		return Quaternion.LookRotation (des - transform.position);
	}

	public void setPlay(){
		_player = Game.Instance.getPlayerController();
		GameStarted = true;
		position = transform.position;
		position.x = 0;
		position.y = _player.transform.position.y + height;
		position.z = _player.transform.position.z - distance;
		_currentDistance = distance;
		transform.position = position;
		transform.rotation = calcLookRoration();
		_currentFov = fov;
	}

	/// <summary>
	/// Same as setPlay, except that x snaps to -2.5, 0 or 2.5 using ±1.25 thresholds; for example,
	/// x 1.6 becomes 2.5 and x -1.0 becomes 0.
	/// </summary>
	public void setPlayContinue(){
		_player = Game.Instance.getPlayerController();
		GameStarted = true;
		position = transform.position;
		if (position.x > 1.25f) {
			position.x = 2.5f;
		} else if (position.x < -1.25f) {
			position.x = -2.5f;
		} else {
			position.x = 0.0f;
		}
		position.y = _player.transform.position.y + height;
		position.z = _player.transform.position.z - distance;
		_currentDistance = distance;
		transform.position = position;
		transform.rotation = calcLookRoration();
		_currentFov = fov;
	}
	// Init animatin string game in game
	public void setInitGameAnimation(){
		GetComponent<Animation>().CrossFade("InitGameAnimationCamera");
	}

    /// <summary>
    /// Sets a fixed pre-game pose and field of view, which FixedUpdate leaves alone until setPlay
    /// or setPlayContinue runs.
    /// </summary>
    public void Init() {
        _destelloBoardTimer = 0;
        GameStarted = false;
		transform.position = new Vector3 (4.66f, 1.05f, -16.17f);
		transform.eulerAngles = new Vector3 (347.19f, 286.16f, 2.22f);
		GetComponent<Camera>().fieldOfView = 80.5f;
    }

    /// <summary>
    /// Restarts the timer and plays the board's animation after placing it one unit forward in
    /// local space.
    /// </summary>
    public void showDestello() {
        _destelloBoardTimer = _destelloBoardMaxTimer;
        _destelloBoard.localPosition = Vector3.forward;
        _destelloBoard.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Moving the private target as well as the transform lets FixedUpdate continue from here
    /// instead of lerping back; distance then eases from 10 toward its target again.
    /// </summary>
    public void ForceChangePosition(Vector3 position){
        this.position = position;
        // Reset values
        _currentDistance = 10;
        _currentHeight = 4.0f;
        transform.position = position;
    }

}
