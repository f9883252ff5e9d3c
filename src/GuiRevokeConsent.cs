/*
 * Consent panel buttons that either revoke consent through IxviRo or close the panel.
 */
using UnityEngine;

public class GuiRevokeConsent : MonoBehaviour
{
    public void RevokeButton() {
        IxviRo.GetInstance().revokeConsent();
    }

    public void CancelButton() {
        Destroy(gameObject);
    }

}
