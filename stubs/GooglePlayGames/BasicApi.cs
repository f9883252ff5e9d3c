// Stand-in for the Google Play Games plugin's BasicApi types the game reads.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

    public class LeaderboardScoreData
    {
        public IScore[] Scores { get; set; }
    }

    public class Achievement : IAchievementDescription
    {
        public string Id { get; set; }
        public int CurrentSteps { get; set; }
        public int TotalSteps { get; set; }
        /// <summary>
        /// Derived here, so TotalSteps 0 never reads unlocked; the plugin's IsUnlocked is a stored
        /// flag.
        /// </summary>
        public bool IsUnlocked { get { return TotalSteps > 0 && CurrentSteps >= TotalSteps; } }

        public string id { get { return Id; } }
        public bool hidden { get { return false; } }
    }
}
