// Stand-in for the Google Play Games plugin: no Google server here, so the local player's scores and achievements stay in memory;
// each achievement's total steps, which the Play Console holds, is what the user gives through the host.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        private string m_userId;
        private readonly Dictionary<string, string> m_userNames = new Dictionary<string, string>();
        private readonly Dictionary<string, Dictionary<string, long>> m_scores = new Dictionary<string, Dictionary<string, long>>();
        private readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();

        /// <summary>
        /// Always succeeds at once as the device's user name, with no sign-in UI; the plugin can
        /// report false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            m_userId = Environment.UserName;
            m_userNames[m_userId] = Environment.UserName;
            if (callback != null) callback(true);
        }

        public bool IsAuthenticated() { return m_userId != null; }
        public string GetUserId() { return m_userId; }
        public void SignOut() { m_userId = null; }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            if (m_userId != null)
            {
                if (!m_scores.ContainsKey(leaderboardId)) m_scores[leaderboardId] = new Dictionary<string, long>();
                Dictionary<string, long> board = m_scores[leaderboardId];
                if (!board.ContainsKey(m_userId) || board[m_userId] < score) board[m_userId] = score;
            }
            if (callback != null) callback(m_userId != null);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (m_userId != null)
            {
                Achievement achievement = Entry(achievementId);
                // Steps stop at TotalSteps only once the host has set it; before that they grow
                // without limit.
                achievement.CurrentSteps = achievement.TotalSteps > 0 ? Math.Min(achievement.CurrentSteps + steps, achievement.TotalSteps) : achievement.CurrentSteps + steps;
            }
            if (callback != null) callback(m_userId != null);
        }

        public void SetAchievementTotalSteps(string achievementId, int totalSteps) { Entry(achievementId).TotalSteps = totalSteps; }

        private Achievement Entry(string achievementId)
        {
            if (!m_achievements.ContainsKey(achievementId)) m_achievements[achievementId] = new Achievement { Id = achievementId };
            return m_achievements[achievementId];
        }

        /// <summary>
        /// start, collection and timeSpan are ignored: rows always come from the top of every score
        /// held, ranked from 1.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            Dictionary<string, long> board = m_scores.ContainsKey(leaderboardId) ? m_scores[leaderboardId] : new Dictionary<string, long>();
            IScore[] scores = board.OrderByDescending(s => s.Value).Select((s, i) => (IScore)new PlayGamesScore(s.Key, s.Value, i + 1)).Take(rowCount).ToArray();
            callback(new LeaderboardScoreData { Scores = scores });
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            callback(userIds.Where(m_userNames.ContainsKey).Select(id => (IUserProfile)new PlayGamesUserProfile(id, m_userNames[id])).ToArray());
        }

        public Achievement GetAchievement(string achievementId)
        {
            return m_achievements.ContainsKey(achievementId) ? m_achievements[achievementId] : null;
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(m_achievements.Values.ToArray());
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string userID, long value, int rank) { this.userID = userID; this.value = value; this.rank = rank; }
        public string userID { get; private set; }
        public long value { get; set; }
        public int rank { get; private set; }
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        public PlayGamesUserProfile(string id, string userName) { this.id = id; this.userName = userName; }
        public string id { get; private set; }
        public string userName { get; private set; }
    }
}
