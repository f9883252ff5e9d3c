using UnityEngine;
using System.Collections;

public class ScreenAnalytics : MonoBehaviour
{
    #region inspector
    [SerializeField]
    private string m_nameScreen;
    #endregion

    #region monobehaviour
    private IEnumerator Start()
    {
        // We cant postpone initialization because we want to send all events in this session.
        // Wait until IxviRo is created because i surely is removing ads.
        while (IxviRo.GetInstance() == null)
        {
            yield return null;
        }
       
        AnalyticsUtils.SaveScreen(m_nameScreen);

        // Only this component is removed, so the screen is reported once and its GameObject stays.
        Destroy(this);
    }
    #endregion
}
