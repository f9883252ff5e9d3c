using System.Collections;
using UnityEngine;

/// <summary>
/// Measures the average frame rate between StartFPSMeter and StopFPSMeter and reports it as a named
/// category.
/// </summary>
public class AnalyticsFPS : MonoBehaviour
{
    #region inspector
    [System.Serializable]
    private struct FPSCategory
    {
        public int   lowerLimit;
        public int   upperLimit;
        public string categoryName;
    }
    #endregion

    #region private members
    protected static AnalyticsFPS m_instance;

    [SerializeField]
    private FPSCategory[] m_categoryDefinitions;

    private int FPSSum;
    private float elapsedTimeSum;

    private Coroutine updateFPSCoroutine;
    #endregion

    #region properties
    public static AnalyticsFPS instance
    {
        get
        {
            return m_instance;
        }
    }
    #endregion

    #region monobehaviour
    /// <summary>
    /// The first instance becomes the shared one, and any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;

            return;
        }

        Destroy(gameObject);
    }
    #endregion

    #region public methods
    /// <summary>
    /// Start meausring FPS.
    /// </summary>
    public void StartFPSMeter()
    {
        this.FPSSum = 0;
        this.elapsedTimeSum = 0.0f;

        this.updateFPSCoroutine = StartCoroutine(UpdateFPS());
    }

    /// <summary>
    /// Finish measuring FPS and store to Analytics.
    /// </summary>
    public void StopFPSMeter()
    {
        StopCoroutine(this.updateFPSCoroutine);

        // The average is frames counted divided by unscaled seconds; for example, 1800 frames over
        // 30 s rounds to 60.
        string fpsCategory = GetCategory(Mathf.RoundToInt(this.FPSSum / this.elapsedTimeSum));

        AnalyticsUtils.SaveCustomDimensionFPS(fpsCategory);
    }
    #endregion

    #region private methods
    /// <summary>
    /// Gets the category name for the specified FPS.
    /// </summary>
    /// <returns>The name of the category for the specified FPS.</returns>
    /// <param name="fps">The FPS to categorize.</param>
    private string GetCategory(int fps)
    {
        // Scanning runs from the last entry, so where ranges overlap the later definition wins.
        // With no match the result is an empty string.
        for (int i = m_categoryDefinitions.Length - 1; i >= 0; --i)
        {
            if (fps >= m_categoryDefinitions[i].lowerLimit && fps <= m_categoryDefinitions[i].upperLimit)
            {
                return m_categoryDefinitions[i].categoryName;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Updates FPS each frame.
    /// NOTE: This method should not be called directly, only with StartCoroutine / StopCoroutine.
    /// </summary>
    /// <returns>Corouting used to update FPS</returns>
    private IEnumerator UpdateFPS()
    {
        while(true)
        {
            ++this.FPSSum;
            // Unscaled time keeps pauses or timeScale changes from skewing the average.
            this.elapsedTimeSum += Time.unscaledDeltaTime;

            yield return null;
        }
    }
    #endregion
}
