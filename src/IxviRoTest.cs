/*
 * Shows the shared IxviRo fakeCallAd flag as ON or OFF in a UI text, and ChangeState flips the
 * flag and refreshes the label.
 */
using UnityEngine;

public class IxviRoTest : MonoBehaviour {

	[SerializeField]
    UnityEngine.UI.Text m_Text;
	
	void Start()
    {
        UpdateText();
    }
	
	void UpdateText()
    {
        m_Text.text = IxviRo.GetInstance().fakeCallAd ? "ON" : "OFF";
    }

    public void ChangeState()
    {
        IxviRo.GetInstance().fakeCallAd = !IxviRo.GetInstance().fakeCallAd;
        UpdateText();
    }
}
