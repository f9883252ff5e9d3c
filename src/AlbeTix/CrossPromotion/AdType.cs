/*
 * Kinds of cross-promotion ad, numbered 0 to 2 in declaration order.
 */
namespace AlbeTix.CrossPromotion
{
    public enum AdType
    {
        Banner,
        Bubble,
        Interstitial
    }
}
