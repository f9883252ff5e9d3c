/*
 * Shows loading progress from State, which runs from 0 to 10. Each frame it sets the progress bar
 * material's _Width to state × 0.1 and writes a percentage text. When WebPlayer is set, the object
 * destroys itself in Awake.
 */
using UnityEngine;
using System;

public class ResourcesLoaderInterface : MonoBehaviour
{
    [SerializeField]
    private TextMesh text;

    [SerializeField]
    private Material _progressBar;
    [SerializeField]
    private Boolean WebPlayer = false;

    private float progress ;

    private int state;

    public int State { 
        get { return state; }
        set
        {
            state = value;
        }
        
    }

    void Awake()
    {
        if (WebPlayer)
        {
            Destroy(this.gameObject);

        }
    }

    // Use this for initialization
    private void Start()
    {
        state = 0;
        // For example, state 4 gives a width of 0.4 and the text "40 %".
        _progressBar.SetFloat ("_Width", state * 0.1f);
        text.text = (state * 10).ToString () +  " %";
    }

    // Update is called once per frame
    private void Update()
    {
        _progressBar.SetFloat("_Width", state * 0.1f);

        // The text is optional here, but Start writes to it without a null check.
        if (text != null)
            text.text = (state * 10).ToString() + " %";
    }
}
