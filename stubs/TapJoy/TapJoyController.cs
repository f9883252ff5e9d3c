// Stand-in for the game's TapJoy offerwall wrapper: no offerwall here, so no offer is completed and no reward is earned.
public class TapJoyController
{
    public static readonly TapJoyController Instance = new TapJoyController();

    public int Reward { get; private set; }

    public void ResetReward()
    {
        Reward = 0;
    }
}
