// Stand-in for the game's Google Play Games services wrapper: signs the local player in at start and passes scores and achievements to PlayGamesPlatform.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GoogleServiceManager
{
    public static readonly GoogleServiceManager instance = new GoogleServiceManager();

    public readonly Dictionary<string, uint> Events = new Dictionary<string, uint>();

    private GoogleServiceManager() { PlayGamesPlatform.Instance.Authenticate(null); }

    public bool IsPlayerConnected() { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    public string GetUserID() { return PlayGamesPlatform.Instance.GetUserId(); }

    public void SignOut(Action onDone)
    {
        PlayGamesPlatform.Instance.SignOut();
        onDone();
    }

    public void ReportScore(long score, string leaderboardId, Action<bool> callback)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, callback);
    }

    public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, callback);
    }

    public void IncrementEvent(string eventId, uint steps)
    {
        if (IsPlayerConnected())
        {
            Events[eventId] = (Events.ContainsKey(eventId) ? Events[eventId] : 0) + steps;
            Debug.Log("Google Play event " + eventId + ": " + Events[eventId]);
        }
    }

    // No image server here: the achievement icons load as no sprite.
    public void LoadUnlockedImage(Achievement achievement, Action<Sprite> callback) { callback(null); }
    public void LoadRevealedImage(Achievement achievement, Action<Sprite> callback) { callback(null); }
}
