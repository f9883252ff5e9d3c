/*
 * Trigger volume that switches the HUD's ReadControls component on or off, according to m_Action,
 * when an object tagged Player enters.
 */
using UnityEngine;

public class InputControl : MonoBehaviour {

    #region Variables

    [SerializeField] private eAction m_Action;

    #endregion

    #region UnityCallback

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            if(m_Action == eAction.enableInput)
            {
                // The HUD is looked up by the instance name "GuiHud(Clone)" on each entry, so it
                // must exist in the scene.
                GameObject.Find("GuiHud(Clone)").GetComponent<ReadControls>().enabled = true;
            }
            else if(m_Action == eAction.desableInput)
            {
                GameObject.Find("GuiHud(Clone)").GetComponent<ReadControls>().enabled = false;
            }
        }
    }

    #endregion

    private enum eAction
    {
        enableInput,
        desableInput
    }
}
