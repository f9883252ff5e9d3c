// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces that the Google Play Games stand-in implements, so the game runs under .NET.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievementDescription
    {
        string id { get; }
        bool hidden { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; set; }
        int rank { get; }
    }

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }
}
