/*
 * Spins this object around its parent's position on the Z axis at _rotationSpeed degrees per
 * second, using unscaled time, while Rotate(true) is set.
 */
using UnityEngine;

public class BubbleChildController : MonoBehaviour
{
	[SerializeField]
	private float _rotationSpeed = 30.0f;
	private bool _rotate;
	public void Rotate(bool value)
	{
		_rotate = value;
	}

	void Start()
	{
	}

	void Update()
	{
		if (_rotate) 
		{
			transform.RotateAround (transform.parent.position, Vector3.forward, _rotationSpeed * Time.unscaledDeltaTime);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube (GetComponent<Collider> ().bounds.center, GetComponent<Collider> ().bounds.size);
	}
}
