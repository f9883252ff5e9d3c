/*
 * Tints a button's sprites and text meshes when a touch lands on this object, then fades them back
 * once the touch ends or slides off. Each frame, Update polls touches, but only while state is
 * true. A press or drag over the object writes the pressed or stay colour and clears released.
 * Once released is set again, the colours lerp from the stay colour to the release colour over
 * TimeInSeconds, with accumTime as the progress. Other code can call State to stop polling and
 * setReleased to force the fade back.
 */
using UnityEngine;
using System;

public class ButtonEffect : MonoBehaviour {

	[SerializeField] private Color _ColorPressed = Color.gray;
	[SerializeField] private Color _ColorStay = Color.gray;
    [SerializeField] private Color _ColorRelease = Color.white;

    [SerializeField] private LayerMask _layer;
    [SerializeField] private SpriteRenderer[] _ButtonRenders;
    [SerializeField] private TextMesh[] _FontRenderers;
    [SerializeField] private float TimeInSeconds = .5f;
    [SerializeField] private Boolean Animate = true;
    private Boolean state = true;
    private Camera _camera;
    private Boolean released = false;
	private float accumTime = 0F;


    /// <summary>
    /// Setting released here makes a button that is re-enabled in the middle of a press fade back
    /// to the release colour instead of keeping its tint.
    /// </summary>
    private void OnEnable() {
    	released = true;
    }


	void Start () {
        // If several cameras share this name, the last one in Camera.allCameras wins. The raycasts
        // below use this camera.
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "Gui Camera")
                _camera = cam; 
        }

        // Sprite renderers are collected from children only when none were assigned in the
        // inspector. _FontRenderers has no such fallback.
        if (_ButtonRenders.Length == 0)
        findRenderers();
	}

    private void findRenderers()
    {
        _ButtonRenders = GetComponentsInChildren<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        if(state)
            CheckTouch();

		if (released) {
            // When time is paused (deltaTime is 0) or Animate is off, the else branch snaps
            // straight to the release colour without a fade.
            if (Animate && Time.deltaTime != 0) {
                if (accumTime < 1)
                {
                    // accumTime is normalised progress. With TimeInSeconds 0.5 and 16 ms frames it
                    // grows by about 0.032 a frame and reaches 1 after about 31 frames. The last
                    // step may pass 1, which Color.Lerp clamps.
                    accumTime += Time.deltaTime / TimeInSeconds;
                    SetButtonSpriteRenderersColor(_ColorStay, _ColorRelease, accumTime);
                    SetButtonTextMeshsColor(_ColorStay, _ColorRelease, accumTime);
                }
			}else{
                SetButtonSpriteRenderersColor(_ColorStay, _ColorRelease, 1f);
                SetButtonTextMeshsColor(_ColorStay, _ColorRelease, 1f);
			}
		}
	}

    private void CheckTouch()
    {
        // Only touch input is polled here. The mouse handling in CheckOnEditor is not called from
        // Update.
        CheckOnMobile();
    }

	private void OnPointerPressed(Vector3 pointer) {
        RaycastHit hit = new RaycastHit();
        // The ray is limited to 20 units and to _layer. Only a hit whose transform is this exact
        // GameObject counts.
        if (Physics.Raycast(_camera.ScreenPointToRay(pointer), out hit, 20, _layer))
        {
            GameObject hitGo = hit.transform.gameObject;
            if (hitGo == gameObject) {
                SetButtonSpriteRenderersColor(_ColorRelease, _ColorPressed, 1f);
                SetButtonTextMeshsColor (_ColorRelease, _ColorPressed, 1f);
				// Resetting accumTime makes the next release run the fade from its start.
				released = false;
				accumTime = 0F;
			}
		}
	}

	private void OnPointerRelease(Vector3 pointer) {
		// The release does not check where the touch ended, so any ended touch starts the fade
		// back.
		released = true;
	}

    /// <summary>
    /// This runs for moving touches. It keeps the stay colour while the finger is over the button,
    /// and sets released when the finger is over another object or the ray hits nothing.
    /// </summary>
    private void OnPointerStay(Vector3 pointer)
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(_camera.ScreenPointToRay(pointer), out hit,20,_layer))
        {
            GameObject hitGo = hit.transform.gameObject;
            if (hitGo == gameObject)
            {
                SetButtonSpriteRenderersColor(_ColorPressed, _ColorStay, 1f);
                SetButtonTextMeshsColor(_ColorPressed, _ColorStay, 1f);
                released = false;
                accumTime = 0F;
            }
            else
            {
                released = true;
            }
        }
        else
        {
            released = true;
        }
    }


    private void SetButtonSpriteRenderersColor(Color from, Color to, float time)
    {
        // Only the first renderer is compared with the target colour, so all renderers are treated
        // as sharing one colour. Once that colour equals `to`, for example at the end of a fade,
        // no more writes happen.
        if (_ButtonRenders.Length > 0 && _ButtonRenders[0].color != to )
        {
            for (int i = 0; i < _ButtonRenders.Length; i++)
            {
                _ButtonRenders[i].color =  Color.Lerp(from, to, time);
            }
        }
    }
    private void SetButtonTextMeshsColor(Color from, Color to, float time)
    {
        // Reading .material gives each renderer its own material instance, so tinting this
        // button's text does not tint other objects that share the material asset.
        if (_FontRenderers.Length > 0 && _FontRenderers[0].gameObject.GetComponent<MeshRenderer>().material.color != to)
        {
            for (int i = 0; i < _FontRenderers.Length; i++)
            {
                _FontRenderers[i].gameObject.GetComponent<MeshRenderer>().material.color = Color.Lerp(from, to, time);
            }
        }
    }


    /// <summary>
    /// Maps mouse button 0 to press, stay and release, in that order of priority.
    /// </summary>
    private void CheckOnEditor()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnPointerPressed(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            OnPointerStay(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            OnPointerRelease(Input.mousePosition);
        }
    }
    private void CheckOnMobile()
    {
        // Each touch is handled on its own. Stationary touches call nothing, so a finger held
        // still keeps its last colour.
        foreach (var touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                OnPointerPressed(new Vector3(touch.position.x, touch.position.y, 0));
            }
            if (touch.phase == TouchPhase.Ended)
            {
                OnPointerRelease(new Vector3(touch.position.x, touch.position.y, 0));
            }
            if (touch.phase == TouchPhase.Moved)
            {
                OnPointerStay(new Vector3(touch.position.x, touch.position.y, 0));
            }
        }
    }
    /// <summary>
    /// While pState is false, Update stops polling touches, but a fade that is already running
    /// still finishes.
    /// </summary>
    public void State(Boolean pState)
    {
        state = pState;
    }

    public void setReleased()
    {
        released = true;
    }
}
