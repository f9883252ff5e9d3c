using UnityEngine;

public class GuiWaitingShowAd : MonoBehaviour
{

    [SerializeField]
    Transform m_LoadingIcon;
    [SerializeField]
    float m_Speed;


    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the icon spinning even while Time.timeScale is zero.
        m_LoadingIcon.Rotate(Vector3.forward * m_Speed * Time.unscaledDeltaTime);
    }
}
