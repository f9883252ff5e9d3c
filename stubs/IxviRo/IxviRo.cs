// Stand-in for the IxviRo SDK (ads, consent, remote config, texts): no ad network or server here, so every ad closes at once;
// remote config holds the values the user gave through the host.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IxviRo : MonoBehaviour
{
    private static IxviRo s_instance;

    private List<IBXListener> m_listeners = new List<IBXListener>();
    private bool m_consent = true;
    private bool m_childDirected;
    private bool m_adNetworksInitialized;
    private bool m_bannerShowing;
    private int m_bannerPosition;
    private bool m_feedbackSent;
    private Dictionary<string, string> m_remoteConfig = new Dictionary<string, string>();

    public bool fakeCallAd;
    public event Action onFetchCompleted;

    public static IxviRo GetInstance()
    {
        if (s_instance == null)
        {
            GameObject go = new GameObject("IxviRo");
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<IxviRo>();
        }
        return s_instance;
    }

    public void AddListener(IBXListener listener) { m_listeners.Add(listener); }
    public void RemoveListener(IBXListener listener) { m_listeners.Remove(listener); }

    private void Report(Action<IBXListener> call)
    {
        foreach (IBXListener listener in m_listeners.ToArray()) call(listener);
    }

    public void OnLoaded() { Report(l => l.onAdLoadClosed()); }

    public bool IsRewardedAdAvailableToShow() { return true; }

    public void ShowRewardedAd(string placement)
    {
        Debug.Log("IxviRo rewarded ad: " + placement);
        Report(l => l.onAdRewardedClosed(true));
    }

    public bool LastInterstitialWasShowedSuccesfully() { return false; }
    public bool IsNativeAdAvailableToShow() { return false; }
    public bool IsOfferwallAvailable() { return false; }
    public void ShowOfferwallAd() { Debug.Log("IxviRo offerwall: no offers"); }

    public void SetRemoteValue(string key, string value) { m_remoteConfig[key] = value; }
    public int GetIntProperty(string key, int defaultValue) { return m_remoteConfig.ContainsKey(key) ? int.Parse(m_remoteConfig[key]) : defaultValue; }
    public string GetStringProperty(string key, string defaultValue) { return m_remoteConfig.ContainsKey(key) ? m_remoteConfig[key] : defaultValue; }

    public string GetApplicationLanguage()
    {
        SystemLanguage device = Application.systemLanguage;
        return PlayerPrefs.GetString("defaultLanguage", device == SystemLanguage.Spanish ? "es" : device == SystemLanguage.Portuguese ? "pt" : device == SystemLanguage.Russian ? "ru" : "en");
    }

    public void SetApplicationLanguage(string language)
    {
        PlayerPrefs.SetString("defaultLanguage", language);
        DefaultTexts.loadTextsByLang();
    }

    public string GetLanguageValue(string key)
    {
        if (DefaultTexts._lang != GetApplicationLanguage()) SetApplicationLanguage(GetApplicationLanguage());
        return DefaultTexts.getTextValue(key);
    }

    public string GetCountry(string defaultValue) { return defaultValue; }
    public string GetPackageName() { return Application.identifier; }
    public int GetVersionCode() { return typeof(IxviRo).Assembly.GetName().Version.Major; }

    public void SaveEvent(string category, string action, string label, string value)
    {
        Debug.Log("IxviRo event: " + category + "/" + action + "/" + label + "/" + value);
    }

    public void SetChildDirectedTreatment(bool childDirected) { m_childDirected = childDirected; }
    public void InitAdNetworks() { m_adNetworksInitialized = true; }

    public void revokeConsent()
    {
        bool changed = m_consent;
        m_consent = false;
        Report(l => l.onConsentResult(changed, false, changed));
    }

    public void restartApp() { Application.Quit(); }

    public void SetBannerPosition(int position) { m_bannerPosition = position; }
    public void EnterGame() { m_bannerShowing = false; }
    public void ExitGame() { m_bannerShowing = true; }
    public bool IsBannerShowing() { return m_bannerShowing; }

    public void Rate(string url) { Application.OpenURL(url); }
    public void SendFeedback() { m_feedbackSent = true; }
}
