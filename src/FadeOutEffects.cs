/*
 * Replaces the renderer's shared materials with the configured set once the object comes within
 * distanceFadeOut in front of the main camera. After that it stops checking.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class FadeOutEffects : MonoBehaviour {

    #region Variables

    [SerializeField]
    private Material[] materials;
    [SerializeField]
    private float distanceFadeOut;

    private bool materialsReplaced;
    private MeshRenderer renderer;

    #endregion

    #region UnityCallbacks

    // Use this for initialization
    void Start () 
    {
        materialsReplaced = false;
        renderer = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(!materialsReplaced)
        {
            // Camera-space z is the distance along the view direction; a negative z means the
            // object is behind the camera.
            Vector3 pos = Camera.main.transform.InverseTransformPoint(transform.position);

            // For example, with distanceFadeOut 20, z 15 triggers the swap while z 25 keeps
            // waiting.
            if (pos.z >= 0 && pos.z <= distanceFadeOut)
            {
                // The returned array is edited and then assigned back. materials needs at least as
                // many entries as the renderer has slots.
                Material[] replaceMat = renderer.sharedMaterials;

                for (int i = 0; i < replaceMat.Length; i++)
                {
                    replaceMat[i] = materials[i];
                }

                renderer.sharedMaterials = replaceMat;

                // Latched, so the swap and the camera check happen only once.
                materialsReplaced = true;
            }
        }
	}

    #endregion

}
