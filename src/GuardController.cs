/*
 * Each physics step, while started, not lost and not in a fractured hole, the guard holds a
 * distance behind the player. That distance eases toward Game's minimum for GuardNearMaxTimer
 * seconds after PlayerCollided is set, and toward the maximum otherwise. setPlay resets the flags
 * and arms a one-time measurement of the current gap. setLose plays the lose animation only once,
 * but every call moves the guard toward the player.
 */
using UnityEngine;

/// <summary>
/// Guardia (gorila) que persigue al jugador a las distancias de Game y lo atrapa al perder.
/// </summary>
public class GuardController : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private float _followDamping = 2f;
	[SerializeField]
	private float _catchSpeed = 20f;

	private float _distance;
	private float _nearTimer;
	private bool _lose;
	private bool _takeDistance;

	public bool GameStarted { get; set; }
	public bool PlayerCollided { get; set; }
	public bool FrontMovilBusCollided { get; set; }
	public bool InFracturedHole { get; set; }
	public bool AnimationLose2 { get; set; }

	void FixedUpdate()
	{
		if (!GameStarted || _lose || InFracturedHole)
			return;
		float dt = Time.fixedDeltaTime;
		Game game = Game.Instance;
		Vector3 player = game.getPlayer().transform.position;
		if (_takeDistance)
		{
			// Game puede haber colocado al guardia despues de setPlay
			_takeDistance = false;
			_distance = player.z - transform.position.z;
		}
		if (PlayerCollided)
		{
			PlayerCollided = false;
			// A new collision restarts the timer at its full length; it does not add to what is
			// left.
			_nearTimer = game.GuardNearMaxTimer;
		}
		// The countdown stops at zero: 0.01 left with a dt of 0.02 gives 0, not a negative value.
		_nearTimer = _nearTimer > dt ? _nearTimer - dt : 0f;
		// With damping 2 and dt 0.02 the factor is 0.04, so each step covers 4% of the gap to the
		// target distance.
		_distance = Mathf.Lerp(_distance, _nearTimer > 0f ? game.getGuardMinDistance() : game.getGuardMaxDistance(), _followDamping * dt);
		// corre por el mismo suelo que el jugador
		Vector3 side = Vector3.Lerp(transform.position, player, _followDamping * 2f * dt);
		// Setting z directly keeps the eased distance exact. Height follows the player only while
		// the player is grounded.
		transform.position = new Vector3(side.x, game.getPlayerController().getIsGrounded() ? side.y : transform.position.y, player.z - _distance);
	}

	public void setPlay()
	{
		GameStarted = true;
		PlayerCollided = false;
		FrontMovilBusCollided = false;
		InFracturedHole = false;
		_lose = false;
		_nearTimer = 0f;
		_takeDistance = true;
		_animator.Play("Run");
	}

	public void setLose()
	{
		if (!_lose)
		{
			_lose = true;
			_animator.SetBool("FrontMovilBus", FrontMovilBusCollided);
			_animator.Play(AnimationLose2 ? "Lose2" : "Lose");
		}
		// In a fractured hole the lose animation still plays, but the guard does not move.
		if (InFracturedHole)
			return;
		Vector3 player = Game.Instance.getPlayer().transform.position;
		Vector3 d = player - transform.position;
		float step = _catchSpeed * Time.fixedDeltaTime;
		// Within one step the guard snaps onto the player, so it cannot overshoot.
		transform.position = d.magnitude <= step ? player : transform.position + d.normalized * step;
	}
}
