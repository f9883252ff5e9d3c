using UnityEngine;

public class MaterialScroller : MonoBehaviour {

	[SerializeField]private float scrollSpeedX;
	[SerializeField]private float scrollSpeedY;
	[SerializeField]private Material mat;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Offset is elapsed time times speed, not accumulated per frame, e.g. 0.2 per second after
		// 10 s gives 2.
		float offsetX = Time.time * scrollSpeedX;
		float offsetY = Time.time * scrollSpeedY;
		mat.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
	}
}
