using UnityEngine;

/// <summary>
/// Autobus: con Velocity mayor que cero avanza hacia el jugador mientras se juega.
/// </summary>
public class BusController : MonoBehaviour
{
	[SerializeField]
	private float _velocity = 0f;

	public float Velocity
	{
		get { return _velocity; }
	}

	void Update()
	{
		eGameState state = Game.Instance.GameState;
		// The bus moves toward -z only during play or the tutorial. Velocity is in units per
		// second.
		if (_velocity > 0f && (state == eGameState.play || state == eGameState.tutorial))
		{
			transform.position -= Vector3.forward * _velocity * Time.deltaTime;
		}
	}
}
