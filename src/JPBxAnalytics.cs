/*
 * Wraps a Java analytics object, reached through Unity's Android Java bridge, as a lazily created
 * singleton. The first read of instance builds the wrapper and runs Initialize, which fetches the
 * current Unity activity and hands it to the Java object's Init. Every public method then forwards
 * its arguments to a method on that same Java object, mostly of the same name. Callers must go
 * through instance so that Init has run before any forwarded call.
 */
using UnityEngine;

public class JPBxAnalytics
{
    /// <summary>
    /// Set on the first read of instance and never reset by this class; null until then.
    /// </summary>
    private static JPBxAnalytics s_instance = null;
    const string androidClassName = "com.bridadex.JPBXAnalytics";
    AndroidJavaClass analyticsClass = null;
    /// <summary>
    /// The Java object every forwarding method calls; it stays null until Initialize has run.
    /// </summary>
    AndroidJavaObject analyticsInstance = null;

    public static JPBxAnalytics instance
    {
        get
        {
            // Construction and Initialize happen only on this first access; later reads return the
            // stored wrapper.
            if (s_instance == null)
            {
                s_instance = new JPBxAnalytics();
                s_instance.Initialize();
            }

            return s_instance;
        }
    }

    void Initialize()
    {
        // The Java side's Init takes an Android context, read here from UnityPlayer's static
        // currentActivity field.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        analyticsClass = new AndroidJavaClass(androidClassName);
        // The Java object is obtained from the class's static getInstance rather than constructed
        // here.
        analyticsInstance = analyticsClass.CallStatic<AndroidJavaObject>("getInstance");
        analyticsInstance.Call("Init", context);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        Debug.Log("JPBxAnalytics Script was destroyed");
        analyticsInstance.Call("OnDestroy");
    }

    // configuration methods
    public void SetSendLog(bool value)
    {
        analyticsInstance.Call("SetSendLog", value);
    }

    public void SetCountry(string value)
    {
        analyticsInstance.Call("SetCountry", value);
    }

    public void SetGPSSpender(int value)
    {
        analyticsInstance.Call("SetGPSSpender", value);
    }

    public void CheckIfPostedLastSession()
    {
        analyticsInstance.Call("CheckIfPostedLastSession");
    }

    // JPBxAnalytics methods
    public void SetIdUser(string id)
    {
        analyticsInstance.Call("SetIdUser", id);
    }

    public void SetExperimentId(string id)
    {
        analyticsInstance.Call("SetExperimentId", id);
    }

    /// <summary>
    /// Neither this nor OnResume is called from within this class, so callers must forward pause
    /// and resume themselves.
    /// </summary>
    public void OnPause()
    {
        analyticsInstance.Call("OnPause");
    }

    public void OnResume()
    {
        analyticsInstance.Call("OnResume");
    }

    //Level logging
    public void LevelStart(string level)
    {
        analyticsInstance.Call("LevelStart", level);
    }

    public void LevelDie(string level)
    {
        analyticsInstance.Call("LevelDie", level);
    }

    /// <summary>
    /// Forwards to the Java logEvent method, with the parameters passed as a string array in the
    /// given order.
    /// </summary>
    public void LogCustomEvent(string eventName, string[] parameters)
    {
        analyticsInstance.Call("logEvent", eventName, parameters);
    }

    //hago funciones para las addd
    public void LevelRevive(string level, string reviveType)
    {   
        // Packs both values for the generic logEvent call, e.g. level "5" and reviveType "video"
        // become ["5","video"] under the event name LevelRevive.
        string[] ParamLevelRevive = new string[]{level,reviveType};
        analyticsInstance.Call("logEvent", "LevelRevive", ParamLevelRevive);
    }

    public void RequestingRewarded(string placement)
    {
        analyticsInstance.Call("RequestingRewarded", placement);
    }

    public void RequestingInterstitial(string placement)
    {
        analyticsInstance.Call("RequestingInterstitial", placement);
    }

    public void ShowAdRewarded(string company, string placement)
    {
        analyticsInstance.Call("ShowAdRewarded", company, placement);
    }

    public void ShowAdInterstitial(string company, string placement)
    {
        analyticsInstance.Call("ShowAdInterstitial", company, placement);
    }

    public void CloseAd()
    {
        analyticsInstance.Call("CloseAd");
    }
    //fin funciones add

    public void LevelComplete(string level)
    {
        analyticsInstance.Call("LevelComplete", level);
    }

    // Behaviours
    public void ButtonPress(string button)
    {
        analyticsInstance.Call("ButtonPress", button);
    }

    public void BackButtonPress()
    {
        analyticsInstance.Call("BackButtonPress");
    }

    public void EnterScreen(string screenName)
    {
        analyticsInstance.Call("EnterScreen", screenName);
    }

    // Economics
    public void ItemBuy(string item, int amount, string price)
    {
        // Amount goes across as an int and price as a string; InAppItemBuy and InAppItemTryBuy use
        // the same shape.
        analyticsInstance.Call("ItemBuy", item, amount, price);
    }

    public void ItemWin(string item, int amount)
    {
        analyticsInstance.Call("ItemWin", item, amount);
    }

    public void ItemSpend(string item, int amount)
    {
        analyticsInstance.Call("ItemSpend", item, amount);
    }

    public void ItemEquip(string item)
    {
        analyticsInstance.Call("ItemEquip", item);
    }

    public void InAppItemBuy(string item, int amount, string price)
    {
        analyticsInstance.Call("InAppItemBuy", item, amount, price);
    }

    public void InAppItemTryBuy(string item, int amount, string price)
    {
        analyticsInstance.Call("InAppItemTryBuy", item, amount, price);
    }

    public void StartSession(string userId)
    {
        analyticsInstance.Call("StartSession", userId);
    }

    public void EndSession()
    {
        analyticsInstance.Call("EndSession");
    }
}
