/*
 * Drives one entry in a gift list. Setting Gift stores the gift, writes its stock count and shows
 * the icon for its surprise type. Setting Nombre writes the name text. Each frame the entry eases
 * its local y toward TargetPos, so callers move it by changing TargetPos. Updated is a plain flag
 * for callers to use.
 */
using UnityEngine;

public class FBGiftItem : MonoBehaviour {
    [SerializeField]
    private TextMesh _textCant;
    [SerializeField]
    private TextMesh _textNombre;

    [SerializeField]
    private SpriteRenderer _pictureRubi;
    [SerializeField]
    private SpriteRenderer _pictureCoins;
    [SerializeField]
    private SpriteRenderer _pictureBoards;

    private sFacebookGift _gift;
    public string Nombre
    {
        set {
            _textNombre.text = value;
        }
    }
    public float TargetPos
    {
        get;
        set;
    }
    public sFacebookGift Gift
    {
        get
        {
            return _gift;
        }
        set
        {
            setGift(value);
        }
    }
    public bool Updated
    {
        get;
        set;
    }


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // A lerp factor of deltaTime × 3 closes about 5% of the remaining gap per frame at 60 fps.
        // This gives an easing that slows as it nears TargetPos.
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, TargetPos, Time.deltaTime * 3), transform.localPosition.z);
	}

    private void setGift(sFacebookGift pGift)
    {
        _gift = pGift;
        _textCant.text = pGift.stock.ToString();
        // All three icons are hidden first so a reused entry does not keep an older icon. Surprise
        // types other than coins1, boards1 and keys1 show no icon.
        _pictureRubi.gameObject.SetActive(false);
        _pictureCoins.gameObject.SetActive(false);
        _pictureBoards.gameObject.SetActive(false);
        switch (pGift.surprise)
        {
            case eSurpriseType.coins1: _pictureCoins.gameObject.SetActive(true);
                break;
            case eSurpriseType.boards1: _pictureBoards.gameObject.SetActive(true);
                break;
            case eSurpriseType.keys1: _pictureRubi.gameObject.SetActive(true);
                break;
        }
    }
}
