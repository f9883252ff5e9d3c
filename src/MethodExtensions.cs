/*
 * Adds an extension that looks up the Play Games achievement matching a description's id through
 * the shared platform instance.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public static class MethodExtensions
{
	public static Achievement GetAchievement(this IAchievementDescription achievement)
	{
		return PlayGamesPlatform.Instance.GetAchievement(achievement.id);
	}
}
