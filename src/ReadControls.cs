/*
 * Turns touches into swipe and double-tap flags on cControls. A touch records its start point when
 * it begins. Every frame, and again on release, its distance from that start is checked. The first
 * time it exceeds MinTouchDesplazamiento, one direction flag is set from the dominant axis, and
 * the touch can no longer count as a tap. Short releases drive a countdown window, and two of them
 * within MaxTouchDoubleTapTimer seconds set doubleTap.
 */
using UnityEngine;

public class ReadControls : MonoBehaviour 
{
    /// <summary>
    /// If several cameras are named "Gui Camera", the last one found wins.
    /// </summary>
    Camera _camera;
    [SerializeField]
    private int MinTouchDesplazamiento = 50;
    float _firstX;
    float _firstY;
    [SerializeField]
    private float MaxTouchDoubleTapTimer = 0.5f;
    float _doubleTapTimer;
    /// <summary>
    /// Cleared when a touch becomes a swipe, so the swipe's release neither opens nor completes a
    /// double tap.
    /// </summary>
    bool _doubleTapAvailable;

    bool _firstTouched;
    
    void Start()
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "Gui Camera")
            {
                _camera = cam;
            }
        }

        _firstTouched = false;
        _doubleTapTimer = 0;
        _doubleTapAvailable = true;
    }
	
    void Update() 
    {
        leerTouch();
    }

    void leerTouch()
    {
        // The countdown uses scaled time and is then clamped to exactly 0, which OnPointerEnded
        // tests with ==.
        if (_doubleTapTimer > 0)
        {
            _doubleTapTimer -= Time.deltaTime;
        }
        else
        {
            _doubleTapTimer = 0;
        }


        foreach (Touch touch in Input.touches)
        {
            // z stays 0, so Distance compares only the screen x and y.
            Vector3 positionInGame = Vector3.zero;

            positionInGame.x = touch.position.x;
            positionInGame.y = touch.position.y;

            if (touch.phase == TouchPhase.Began)
            {
                OnPointerBegan(positionInGame);
            }

            if (touch.phase == TouchPhase.Ended)
            {
                OnPointerEnded(positionInGame);
            }

            OnPointerDown(positionInGame);
        }
    }

    void OnPointerBegan(Vector3 position)
    {
        _firstX = position.x;
        _firstY = position.y;
        _firstTouched = true;
    }

    void OnPointerEnded(Vector3 position)
    {
        // The first release opens the window. A second release while the timer is still running
        // sets doubleTap and closes the window. With a 0.5 s window, releases 0.3 s apart count as
        // a double tap.
        if(_doubleTapTimer == 0 && _doubleTapAvailable)
        {
            _doubleTapTimer = MaxTouchDoubleTapTimer;
        }
        else if(_doubleTapAvailable)
        {
            _doubleTapTimer = 0;


            cControls.doubleTap = true;
        }
        _doubleTapAvailable = true;



        // Checks the release point too, so a fast swipe still counts. Clearing _firstTouched
        // afterwards turns the loop's next OnPointerDown call into a no-op.
        OnPointerDown(position);
        _firstTouched = false;
    }

    void OnPointerDown(Vector3 position)
    {
        if (_firstTouched &&
            Vector3.Distance(new Vector3(_firstX, _firstY, 0), position) > MinTouchDesplazamiento)
        {

            _firstTouched = false;
            _doubleTapAvailable = false;

            // The larger axis decides the direction, and a tie counts as vertical. For example,
            // from (100,100) to (180,120), dx 80 beats dy 20 and x grew, so the swipe is right.
            if (Mathf.Abs(_firstX - position.x) > Mathf.Abs(_firstY - position.y))
            {

                if (_firstX < position.x)
                {
                    cControls.right = true;
                    
                }
                else
                {
                    cControls.left = true;
                }
            }
            else
            {
                // Screen y grows upward, so a larger y means up.
                if (_firstY < position.y)
                {
                   
                    cControls.up = true;
                   
                   
                }
                else
                {
                    cControls.down = true;
                   

                }
            }
         
        }
    }

    void leerKeys()
    {
        // Right wins over Left when both are pressed, and Up wins over Down.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            cControls.right = true;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            cControls.left = true;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            cControls.up = true;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            cControls.down = true;
        }


        if (Input.GetKeyDown(KeyCode.Space))
        {
            cControls.doubleTap = true;
        }

    }

    void leerEjes()
    {
        if (Input.GetAxis("Horizontal") > 0)
        {
            cControls.right = true;
            
        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            cControls.left = true;
        }

        if (Input.GetAxis("Vertical") > 0)
        {
            cControls.up = true;
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            cControls.down = true;
        }
    }
}
