/*
 * Unity component for one ranking row. Its setter-only properties write straight into the
 * serialized TextMesh labels. The user ID, picture renderer and Updated flag are only stored here,
 * for other code to read.
 */
using UnityEngine;

public class FBRankingItem : MonoBehaviour {

    [SerializeField]
    private TextMesh _textPuesto;
    /// <summary>
    /// Not serialized, so it holds a value only after runtime code assigns UserID.
    /// </summary>
    private string _userID;
    [SerializeField]
    private TextMesh _textNombre;
    [SerializeField]
    private TextMesh _textScore;
    [SerializeField]
    private SpriteRenderer _picture;

    public string UserID { get { return _userID; } set { _userID = value; } }
    public string Puesto { set { _textPuesto.text = value; } }
    public string Nombre { set { _textNombre.text = value; } }
    public string Score { set { _textScore.text = value; } }
    public SpriteRenderer Picture
    {
        get
        {
            return _picture;
        }
        set
        {
            _picture = value;
        }
    }

    /// <summary>
    /// Nothing in this class reads or sets this flag.
    /// </summary>
    public bool Updated { get; set; }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        
    }
}
