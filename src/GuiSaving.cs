/*
 * Places this object 10 units further along world Z than the camera named "Gui Camera", with the
 * same x and y. If several cameras have that name, the last one found is used.
 */
using UnityEngine;

public class GuiSaving : MonoBehaviour
{
    /* ================================================= UNITY
     */
    Camera _camera;

    void Start()
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "Gui Camera")
            {
                _camera = cam;
            }
        }

        gameObject.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10);
    }
}
