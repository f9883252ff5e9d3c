/// <summary>
/// Keeps its game object alive across scene loads through DontDestroyOnLoad in Awake.
/// </summary>
public class LeaderBoard : UnityEngine.MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Initialize()
    {
    }
    public void reportScore(float pScore)
    {
    }

    public void showLeaderBoardScore()
    {
    }
}
