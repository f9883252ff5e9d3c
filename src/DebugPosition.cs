/*
 * Logs this object's world position to the console every frame.
 */
using UnityEngine;


public class DebugPosition : MonoBehaviour
{
    void Update()
    {
        Debug.Log(transform.position);
    }
}
