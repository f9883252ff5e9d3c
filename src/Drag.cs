/*
 * Each frame reads every touch. For a moved touch, its previous and current screen points are
 * turned into world points through the camera named "Gui Camera", and the local y shifts by their
 * difference. A touch that begins clears the dragging flag, and isDragging reports that flag.
 */
using UnityEngine;

// Scroll of a list container (GuiFacebook's ranking and gifts) by dragging it up, from its start height to LimitRight.
public class Drag : MonoBehaviour {

	Camera _camera;
	float _limitLeft;
	bool _dragging;

	public float LimitRight { get; set; }

	void Start () {
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name == "Gui Camera") _camera = cam;
		}
		_limitLeft = transform.localPosition.y;
	}

	void Update () {
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began) _dragging = false;
			else if (touch.phase == TouchPhase.Moved)
			{
				// This is the depth from the camera to the container, so both points land on the
				// container's own plane.
				float z = transform.position.z - _camera.transform.position.z;
				Vector3 from = _camera.ScreenToWorldPoint(new Vector3(touch.position.x - touch.deltaPosition.x, touch.position.y - touch.deltaPosition.y, z));
				Vector3 to = _camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, z));
				// If LimitRight is not above the start height (for example 0 with a start of 5),
				// the upper bound falls back to the start, and the list cannot move.
				float y = Mathf.Clamp(transform.localPosition.y + to.y - from.y, _limitLeft, LimitRight > _limitLeft ? LimitRight : _limitLeft);
				transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
				_dragging = true;
			}
		}
	}

	public bool isDragging()
	{
		return _dragging;
	}
}
