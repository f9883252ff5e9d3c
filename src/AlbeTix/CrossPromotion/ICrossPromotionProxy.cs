/*
 * What the cross-promotion code needs from the game: config properties with caller-given defaults,
 * language, country, the last-interstitial check, and banner control.
 */
namespace AlbeTix.CrossPromotion
{
    public interface ICrossPromotionProxy
    {
        int GetIntProperty(string property, int valueDefault);
        string GetStringProperty(string property, string valueDefault);
        string GetApplicationLanguage();
        string GetCountry();
        bool IsShowAdsLastInterstitial();
        void ShowBanner();
        void HideBanner();
    }
}
