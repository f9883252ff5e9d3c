/*
 * Tints this object's MeshRenderer material once at Start with the configured color.
 */
using UnityEngine;

public class ColorText : MonoBehaviour {


    [SerializeField]
    private Color color;

    void Start() 
    {
        GetComponent<MeshRenderer>().material.color = color;
    }


}
