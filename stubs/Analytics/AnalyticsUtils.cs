// Stand-in for the game's analytics wrapper: no analytics server here, so each hit is kept in Sent and logged.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsUtils
{
    public static readonly List<string> Sent = new List<string>();

    private static void Send(string hit)
    {
        Sent.Add(hit);
        Debug.Log("Analytics: " + hit);
    }

    public static void InitAnalytics() { Send("init"); }
    public static void SaveScreen(string screenName) { Send("screen " + screenName); }
    public static void SaveCustomDimensionFPS(string fpsCategory) { Send("dimension FPS " + fpsCategory); }
    public static void SaveEventIAP(string productId) { Send("event IAP " + productId); }
    public static void SaveEventRewardedCoins() { Send("event Rewarded Coins"); }
    public static void SaveEventRewardedRevive() { Send("event Rewarded Revive"); }
    public static void SaveEventDoubleReward() { Send("event Rewarded DoubleReward"); }
    public static void SaveEventStartModuleBonus(string moduleId) { Send("event ModuleBonus Start " + moduleId); }
    public static void SaveEventWinModuleBonus(string moduleId) { Send("event ModuleBonus Win " + moduleId); }
    public static void SaveEventLoseModuleBonus(string moduleId) { Send("event ModuleBonus Lose " + moduleId); }
    public static void SaveEventPlayerAge(int age) { Send("event Player Age " + age); }
    public static void SaveEventPlayerGender(string gender) { Send("event Player Gender " + gender); }
}
