/*
 * Gives a vertical GUI offset: 0 while a banner ad is showing, and positionNoBanner otherwise.
 */
using UnityEngine;
using AlbeTix;

public class CheckPositionGui : MonoBehaviour
{

    /// <summary>
    /// Unity does not serialize static fields, so this value comes from its initializer.
    /// </summary>
    [SerializeField]
    static float positionNoBanner=-78f;

    public static float GetYOffset()
    {
        if (IxviRo.GetInstance().IsBannerShowing())
            return 0f;
        return positionNoBanner;
    }

}
