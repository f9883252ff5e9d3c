/*
 * Drives the player in the physics step. FixedUpdate first publishes the collision flags that
 * OnTriggerEnter recorded during the previous step and clears them. While running, it then ticks
 * timers, reads input, and moves the player across three lanes, forward and vertically; after a
 * loss it only eases back to a target z and keeps falling. Power-up timers and heights come in
 * through properties set from outside, Game reads the published flags, and setPlay, setLose and
 * setPlayContinue switch between running and losing.
 */
using UnityEngine;

/// <summary>
/// Personaje del jugador: corre por tres carriles, salta, rueda, cae y recoge los choques que lee Game.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Lanes -1, 0 and 1 sit at x -3, 0 and 3.
	/// </summary>
	private const float LaneWidth = 3f;

	#region ATTRIBUTES
	[SerializeField]
	private eCharacterType _characterType = eCharacterType.character1;
	[SerializeField]
	private float _laneChangeSpeed = 20f;
	[SerializeField]
	private float _magnetDistance = 12f;
	[SerializeField]
	private float _magnetSpeed = 40f;
	[SerializeField]
	private float _loseBackDistance = 0.5f;
	/// <summary>
	/// During a hole fall, dropping below this height counts as a front collision.
	/// </summary>
	[SerializeField]
	private float _holeLoseHeight = -4f;
	[SerializeField]
	private LayerMask _layerGround;
	[SerializeField]
	private Transform _boardPivot;
	[SerializeField]
	private ParticleSystem _destelloCoins;
	[SerializeField]
	private ParticleSystem _bonusPortalVfx;
	[SerializeField]
	private Renderer _renderer;
	[SerializeField]
	private Material[] _skins;

	private PlayerAnimator _playerAnimator;
	private BoxCollider _collider;
	private Vector3 _colliderSize;
	private Vector3 _colliderCenter;
	private GameObject _board;
	/// <summary>
	/// _lastLane keeps the lane before the latest change, so a side hit can push the player back to
	/// it.
	/// </summary>
	private int _lane;
	private int _lastLane;
	private float _verticalSpeed;
	private bool _grounded = true;
	private bool _running;
	private bool _lose;
	private bool _isBonusStage;
	/// <summary>
	/// Set by a fractured hole trigger; while true the ground raycast is skipped and the player
	/// falls until setPlayContinue clears it.
	/// </summary>
	private bool _inHoleFall;
	private float _targetPosZ;
	private float _crouchTimer;
	private float _pogoTimer;
	private float _jetPackTimer;
	// choques del ultimo paso de fisica, que se publican en el siguiente FixedUpdate
	private bool _frontCollided, _sideCollided, _sideBusCollided, _frontMovilBusCollided, _inFracturedHole, _inHole;
	#endregion

	#region ACCESORS
	public float MaxShoesTimer { get; set; }
	public float MaxJetpackJumpTimer { get; set; }
	public float MaxBoardTimer { get; set; }
	public float MaxPogoJumpTimer { get; set; }
	public float MaxCrouchTimer { get; set; }
	public float JumpHeight { get; set; }
	public float PogoJumpHeight { get; set; }
	public float ShoesJumpHeight { get; set; }
	public float JetpackJumpHeight { get; set; }
	public float Gravity { get; set; }
	public float InAirDownSpeed { get; set; }
	public float BaseRunSpeed { get; set; }

	public bool FrontCollided { get; private set; }
	public bool SideCollided { get; private set; }
	public bool SideBusCollided { get; private set; }
	public bool FrontMovilBusCollided { get; private set; }
	public bool InFracturedHole { get; set; }
	public bool InHole { get; set; }
	public bool IsMovinBack { get; set; }
	public bool Atrapado { get; set; }
	public bool Magnet { get; set; }
	public bool JetpackJump { get; set; }
	public bool PogoJump { get; set; }
	public bool PogoBonus { get; set; }
	public bool InCharacterSelection { get; set; }
	public float BoardTimer { get; set; }
	public float ShoesTimer { get; set; }
	public eCharacterState CharacterState { get; private set; }
	#endregion

	void Awake()
	{
		_playerAnimator = GetComponent<PlayerAnimator>();
		_collider = GetComponent<BoxCollider>();
		_colliderSize = _collider.size;
		_colliderCenter = _collider.center;
	}

	void Start()
	{
		if (!InCharacterSelection)
		{
			setSkin(Configuration.Instance.getSkinType());
			setBoard(Game.Instance.getPrefabsList().getBoard(Configuration.Instance.getBoardType()));
		}
	}

	void FixedUpdate()
	{
		// Copying and then clearing makes each public flag true for exactly one fixed step after
		// the trigger that set it.
		FrontCollided = _frontCollided;
		SideCollided = _sideCollided;
		SideBusCollided = _sideBusCollided;
		FrontMovilBusCollided = _frontMovilBusCollided;
		InFracturedHole = _inFracturedHole;
		InHole = _inHole;
		clearCollisions();

		// The flags are still published in these states, but nothing moves.
		if (InCharacterSelection || Atrapado || !(_running || _lose))
			return;

		float dt = Time.fixedDeltaTime;
		Vector3 pos = transform.position;
		if (_running)
		{
			updateTimers(dt);
			readControls();
			pos.x = approach(pos.x, _lane * LaneWidth, _laneChangeSpeed * dt);
			pos.z += getForwardVelocity() * dt;
		}
		else
		{
			// After a loss only z moves back toward _targetPosZ; x stays where it was.
			pos.z = approach(pos.z, _targetPosZ, _laneChangeSpeed * dt);
		}
		pos.y = moveVertical(pos.y, dt);
		transform.position = pos;

		if (_running)
		{
			// The flag set here is published on the next step, like the ones set by triggers.
			if (_inHoleFall && pos.y < _holeLoseHeight)
				_frontCollided = true;
			updateState();
			attractCoins(dt);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!_running || IsMovinBack)
			return;
		if (other.tag == "Obstacle" || other.tag == "Bus")
		{
			Bounds p = _collider.bounds;
			Bounds o = other.bounds;
			// Overlap depths on each axis: how far the player's front passes the obstacle's near
			// face, how far they overlap sideways from whichever side the player is on, and how
			// far the obstacle's top rises above the player's feet.
			float front = p.max.z - o.min.z;
			float side = p.center.x < o.center.x ? p.max.x - o.min.x : o.max.x - p.min.x;
			float top = o.max.y - p.min.y;
			// When the top overlap is the smallest, the player is landing on or over the obstacle
			// and nothing is recorded: front 0.8, side 1.2, top 0.3 is ignored, while front 0.2,
			// side 1.0, top 2 is a front hit.
			if (top < front && top < side)
				return;
			BusController bus = other.GetComponent<BusController>();
			if (front <= side)
			{
				_frontCollided = true;
				// A front hit with a bus counts as a moving bus only when its Velocity is above
				// zero.
				_frontMovilBusCollided = bus != null && bus.Velocity > 0f;
			}
			else
			{
				_sideCollided = true;
				_sideBusCollided = bus != null;
				// A side hit sends the target lane back to the one before the last change.
				_lane = _lastLane;
			}
		}
		else if (other.tag == "FracturedTrigger" && BoardTimer == 0f)
		{
			// A fractured hole only catches the player when no board is active.
			_inFracturedHole = true;
			_inHoleFall = true;
		}
		else if (other.tag == "HoleTrigger")
		{
			_inHole = true;
		}
	}

	#region PUBLICS
	public void setPlay(bool fromPause)
	{
		_running = true;
		if (!fromPause)
		{
			_lose = false;
			Atrapado = false;
			_verticalSpeed = 0f;
			// The starting lane comes from x clamped to the lane range: x = 2.7 gives 0.9, which
			// rounds to lane 1.
			_lane = Mathf.RoundToInt(Mathf.Clamp(transform.position.x / LaneWidth, -1f, 1f));
			_lastLane = _lane;
		}
		// Input buffered before play is dropped, so it does not act on the first step.
		cControls.Reset();
	}

	public void setPlayContinue()
	{
		_inHoleFall = false;
		_jetPackTimer = 0f;
		_pogoTimer = 0f;
		JetpackJump = false;
		clearCollisions();
		setAnimate(eCharacterState.Idle);
	}

	public void setLose()
	{
		// A second call is ignored, so the target z is not pushed back again.
		if (_lose)
			return;
		_lose = true;
		_running = false;
		// The target lies _loseBackDistance behind the hit point; InTargetPosZ reports arrival
		// within 0.01.
		_targetPosZ = transform.position.z - _loseBackDistance;
		setAnimate(eCharacterState.Lose);
	}

	public bool InTargetPosZ()
	{
		return Mathf.Abs(transform.position.z - _targetPosZ) < 0.01f;
	}

	public void setInitGameAnimation()
	{
		setAnimate(eCharacterState.InitGame);
	}

	public void setAnimate(eCharacterState pState)
	{
		CharacterState = pState;
		_playerAnimator.Play(pState);
	}

	public void turnRight()
	{
		_lastLane = _lane;
		// Capped at the rightmost lane; _lastLane is updated even when the player is already
		// there.
		if (_lane < 1)
			_lane++;
	}

	public void isBonusStage(bool value)
	{
		_isBonusStage = value;
	}

	public void ShowBonusPortalVfx()
	{
		_bonusPortalVfx.Play();
	}

	public void DestelloCoins()
	{
		_destelloCoins.Play();
	}

	public void setSkin(eSkinType pSkin)
	{
		// Skin values without a material are ignored.
		if ((int)pSkin < _skins.Length)
			_renderer.sharedMaterial = _skins[(int)pSkin];
	}

	public void setBoard(GameObject pBoard)
	{
		Destroy(_board);
		_board = Instantiate(pBoard, _boardPivot.position, _boardPivot.rotation);
		_board.transform.parent = _boardPivot;
		// The board model shows only while BoardTimer is above zero, and updateTimers keeps it in
		// step.
		_board.SetActive(BoardTimer > 0f);
		_playerAnimator.SetBoard(_board.GetComponent<BoardController>(), _characterType);
	}

	public float getJetPackTimer()
	{
		return _jetPackTimer;
	}

	public float getForwardVelocity()
	{
		if (!_running || IsMovinBack)
			return 0f;
		// Example: BaseRunSpeed 10, a run speed factor of 1.2 and a jetpack factor of 2 give 24
		// units per second.
		return BaseRunSpeed * Game.Instance.getRunSpeedFactor() * (_jetPackTimer > 0f ? Game.Instance.JetPackSpeedFactor : 1f);
	}

	public bool getIsGrounded()
	{
		return _grounded;
	}

	public eCharacterType getCharacterType()
	{
		return _characterType;
	}
	#endregion

	#region PRIVATES
	private void clearCollisions()
	{
		_frontCollided = _sideCollided = _sideBusCollided = _frontMovilBusCollided = _inFracturedHole = _inHole = false;
	}

	private void readControls()
	{
		// Each direction moves at most one lane per step, and both can apply in the same step.
		if (cControls.left && _lane > -1)
		{
			_lastLane = _lane;
			_lane--;
		}
		if (cControls.right && _lane < 1)
		{
			_lastLane = _lane;
			_lane++;
		}
		// Jumps need the ground and no jetpack; active shoes swap in the higher jump height.
		if (cControls.up && _grounded && _jetPackTimer == 0f)
		{
			jump(ShoesTimer > 0f ? ShoesJumpHeight : JumpHeight);
			_crouchTimer = 0f;
		}
		if (cControls.down && _jetPackTimer == 0f)
		{
			// Down in the air turns the fall into a fast drop as well as starting the crouch
			// timer.
			if (!_grounded)
				_verticalSpeed = -InAirDownSpeed;
			_crouchTimer = MaxCrouchTimer;
		}
		// A double tap spends a stored board only when none is active.
		if (cControls.doubleTap && BoardTimer == 0f && MyStore.Instance.getProductCount("boards") > 0)
		{
			MyStore.Instance.useProduct("boards");
			BoardTimer = MaxBoardTimer;
		}
		// Resetting consumes each input, so it acts on one step only.
		cControls.Reset();
	}

	private void jump(float height)
	{
		// v = sqrt(2 g h) reaches height h under constant gravity g, so g 20 and h 2.5 give 10;
		// moveVertical halves gravity while speed is under 5, so the real peak ends a little
		// higher.
		_verticalSpeed = Mathf.Sqrt(2f * Gravity * height);
		_grounded = false;
	}

	private void updateTimers(float dt)
	{
		ShoesTimer = countDown(ShoesTimer, dt);
		BoardTimer = countDown(BoardTimer, dt);
		_crouchTimer = countDown(_crouchTimer, dt);
		_pogoTimer = countDown(_pogoTimer, dt);
		if (_jetPackTimer > 0f)
		{
			_jetPackTimer = countDown(_jetPackTimer, dt);
			JetpackJump = _jetPackTimer > 0f;
		}
		else if (JetpackJump)
		{
			// Setting JetpackJump from outside while the timer is zero starts a full jetpack
			// period; after that, JetpackJump mirrors whether time is left.
			_jetPackTimer = MaxJetpackJumpTimer;
		}
		// Pogo requests are consumed every step and ignored during a jetpack.
		if ((PogoJump || PogoBonus) && _jetPackTimer == 0f)
		{
			jump(PogoJumpHeight);
			_pogoTimer = MaxPogoJumpTimer;
		}
		PogoJump = false;
		PogoBonus = false;
		if (_board)
			_board.SetActive(BoardTimer > 0f);
		bool crouched = _crouchTimer > 0f;
		// Crouching halves the collider's height and its center's height: size y 2 and center y 1
		// become 1 and 0.5, which keeps the bottom in place.
		_collider.size = crouched ? Vector3.Scale(_colliderSize, new Vector3(1f, 0.5f, 1f)) : _colliderSize;
		_collider.center = crouched ? Vector3.Scale(_colliderCenter, new Vector3(1f, 0.5f, 1f)) : _colliderCenter;
	}

	private float moveVertical(float y, float dt)
	{
		if (_jetPackTimer > 0f)
		{
			_verticalSpeed = 0f;
			_grounded = false;
			// The jetpack climbs at JetpackJumpHeight / MaxJetPackAcsendTime per second up to that
			// height, so height 10 over 2 seconds rises 5 per second; above that height y stays
			// put.
			return y < JetpackJumpHeight ? Mathf.Clamp(y + JetpackJumpHeight / Game.Instance.MaxJetPackAcsendTime * dt, y, JetpackJumpHeight) : y;
		}
		// como el arco de monedas del pogo (ObjectSpawner): media gravedad cerca del punto mas alto
		_verticalSpeed -= (Mathf.Abs(_verticalSpeed) < 5f ? Gravity * 0.5f : Gravity) * dt;
		y += _verticalSpeed * dt;
		float ground = getGround();
		// Reaching or passing the ground snaps y to it and stops vertical speed, and being
		// grounded is what allows the next jump.
		_grounded = y <= ground;
		if (_grounded)
		{
			y = ground;
			_verticalSpeed = 0f;
		}
		return y;
	}

	private float getGround()
	{
		RaycastHit hit;
		// The ray starts half a unit above the player's position and reaches 50 units down,
		// hitting only _layerGround.
		if (!_inHoleFall && Physics.Raycast(new Ray(transform.position + Vector3.up * 0.5f, Vector3.down), out hit, 50f, _layerGround))
			return hit.point.y;
		// With no hit the floor is 0, except during a hole fall or a bonus stage, where there is
		// none and the player keeps falling.
		return (_inHoleFall || _isBonusStage) ? -Mathf.Infinity : 0f;
	}

	private void updateState()
	{
		// Priority runs jetpack, pogo, airborne, crouching, then running; the animator is called
		// only when the state changes.
		eCharacterState state = eCharacterState.Running;
		if (_jetPackTimer > 0f)
			state = eCharacterState.JetPackJumping;
		else if (_pogoTimer > 0f)
			state = eCharacterState.PogoJumping;
		else if (!_grounded)
			state = eCharacterState.Jumping;
		else if (_crouchTimer > 0f)
			state = eCharacterState.Crouching;
		if (state != CharacterState)
			setAnimate(state);
	}

	private void attractCoins(float dt)
	{
		if (!Magnet)
			return;
		Vector3 center = transform.position + Vector3.up;
		// Searches every PowerUpController in the scene each step, but only coins within
		// _magnetDistance move.
		foreach (PowerUpController pu in FindObjectsOfType<PowerUpController>())
		{
			Vector3 d = center - pu.transform.position;
			if (pu.PowerUpType == ePowerUpType.coin && d.magnitude < _magnetDistance)
				pu.transform.position += d * Mathf.Clamp01(_magnetSpeed * dt / d.magnitude);
		}
	}

	private static float countDown(float timer, float dt)
	{
		// Returns exactly zero once time runs out, which the == 0f checks elsewhere depend on.
		return timer > dt ? timer - dt : 0f;
	}

	private static float approach(float from, float to, float step)
	{
		// Moves by at most step and snaps onto the target once within reach, so x and z settle
		// exactly.
		return Mathf.Abs(to - from) <= step ? to : from + (to > from ? step : -step);
	}
	#endregion
}
