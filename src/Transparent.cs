/*
 * Every frame copies one alpha value onto the colour of this object's renderer, up to three text
 * meshes and a list of extra renderers, leaving their RGB untouched. A flag chooses whether
 * per-instance materials or shared materials are edited. Setting the Alpha property changes the
 * value that the next Update applies.
 */
using UnityEngine;

public class Transparent : MonoBehaviour {

	[SerializeField] TextMesh _text;
	[SerializeField] TextMesh _text2;
	[SerializeField] TextMesh _text3;
	[SerializeField] Renderer[] _renderers;
	/// <summary>
	/// When true, writes go to sharedMaterial, so every object using that material fades together;
	/// when false, .material gives each renderer its own copy.
	/// </summary>
	[SerializeField] private bool _sharedMaterial;
	private Color _color;
	[SerializeField] private float _alpha = 1.0f;

	public float Alpha
	{
		get{ return _alpha; }
		set{ _alpha = value; }
	}

	// Use this for initialization
	void Start () {
		// Start resets alpha to fully opaque, overriding any inspector value for _alpha.
		_alpha = 1f;	
	}
	
	// Update is called once per frame
	void Update () {
		if (!_sharedMaterial) 
		{
			_color = GetComponent<Renderer>().material.color;
			// Only the alpha channel is replaced; e.g. red (1,0,0,1) with _alpha 0.3 becomes
			// (1,0,0,0.3).
			_color.a = _alpha;
			GetComponent<Renderer> ().material.color = _color;
			if (_text) {
				_color = _text.GetComponent<Renderer> ().material.color;
				_color.a = _alpha;
				_text.GetComponent<Renderer> ().material.color = _color;
			}
			if (_text2) {
				_color = _text2.GetComponent<Renderer> ().material.color;
				_color.a = _alpha;
				_text2.GetComponent<Renderer> ().material.color = _color;
			}
			if (_text3) {
				_color = _text3.GetComponent<Renderer> ().material.color;
				_color.a = _alpha;
				_text3.GetComponent<Renderer> ().material.color = _color;
			}
			if (_renderers != null) {
				foreach (Renderer r in _renderers) {
					_color = r.material.color;
					_color.a = _alpha;
					r.material.color = _color;

				}
			}
		}
		else
		{
			_color = GetComponent<Renderer>().sharedMaterial.color;
			_color.a = _alpha;
			GetComponent<Renderer> ().sharedMaterial.color = _color;
			if (_text) {
				_color = _text.GetComponent<Renderer> ().sharedMaterial.color;
				_color.a = _alpha;
				_text.GetComponent<Renderer> ().sharedMaterial.color = _color;
			}
			if (_text2) {
				_color = _text2.GetComponent<Renderer> ().sharedMaterial.color;
				_color.a = _alpha;
				_text2.GetComponent<Renderer> ().sharedMaterial.color = _color;
			}
			if (_text3) {
				_color = _text3.GetComponent<Renderer> ().sharedMaterial.color;
				_color.a = _alpha;
				_text3.GetComponent<Renderer> ().sharedMaterial.color = _color;
			}
			foreach (Renderer r in _renderers) 
			{
				_color = r.sharedMaterial.color;
				_color.a = _alpha;
				r.sharedMaterial.color = _color;
			}
		}

	
	}
}
