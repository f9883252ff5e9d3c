/*
 * Base view for cross-promotion ads. It holds the ad type and camera set in the Inspector, and it
 * raises adClosed before destroying its GameObject. When the scene has no EventSystem, it makes
 * button clicks work by itself: Update passes the first touch to InternalOnPointerDown and
 * InternalOnPointerUp, which look for a 2D collider under the touch. A Button's onClick fires only
 * when the press and the release land on the same button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace AlbeTix.CrossPromotion
{
	public class ACPView : MonoBehaviour
	{
		public Action adClosed;
	
		/// <summary>
		/// Set only once, in Awake; an EventSystem added later does not turn manual input off.
		/// </summary>
		private bool m_CheckManualInput = false;
		public bool CheckManualInput{
			get{ return m_CheckManualInput; }
		}
		
		private Button m_ButtonPressed;
		
		[SerializeField]
		private AdType m_AdType;
		
		[SerializeField]
		private Camera m_Camera;
		public new Camera camera{
			get{ return m_Camera; }
		}
		public AdType adType{
			get{ return m_AdType; }
		}

		public virtual void DestroySelf ()
		{
			if(adClosed != null) adClosed();
			Destroy (gameObject);
		}
	
		protected virtual void Awake() {
			if (FindObjectsOfType<EventSystem> ().Length == 0)
				m_CheckManualInput = true;
		}
	
		protected virtual void Update () {
			if (!CheckManualInput)
				return;
			// Only the first touch is read, so other fingers are ignored; any phase other than
			// Began or Ended does nothing.
			if(Input.touches.Length > 0){
				Touch touch = Input.touches[0];
				if(touch.phase == TouchPhase.Began){
					InternalOnPointerDown(touch.position);
				}else if(touch.phase == TouchPhase.Ended){
					InternalOnPointerUp(touch.position);
				}
			}
		}
		
		public void InternalOnPointerDown (Vector3 position) {
			// The screen position becomes a world point through the serialized camera, and z is
			// dropped. Buttons are found only when a Collider2D sits on the same GameObject as the
			// Button.
			Vector3 point = camera.ScreenToWorldPoint(position);
			Vector2 point2D = new Vector2(point.x, point.y);
			Collider2D collider = Physics2D.OverlapPoint(point2D);
			if(collider != null)
			{
				Button button = collider.GetComponent<Button>();
				if (button != null) {
					m_ButtonPressed = button;
				}
			}
		}
		
		public void InternalOnPointerUp (Vector3 position) {
			Vector3 point = camera.ScreenToWorldPoint(position);
			Vector2 point2D = new Vector2(point.x, point.y);
			Collider2D collider = Physics2D.OverlapPoint(point2D);
			if(collider != null)
			{
				Button button = collider.GetComponent<Button>();
				// A press on one button released over another clicks nothing. m_ButtonPressed is
				// cleared below in every case.
				if (button != null && button == m_ButtonPressed && m_ButtonPressed.onClick != null) {
					m_ButtonPressed.onClick.Invoke();
				}
			}
			m_ButtonPressed = null;
		}
	}
}
