/*
 * Interstitial modes Small, Medium and Big, valued 0 to 2 in order.
 */
namespace AlbeTix.CrossPromotion
{
    public enum InterstitialMode
    {
        Small,
        Medium,
        Big
    }
}
