// Stand-in for the IxviRo SDK's ad and consent listener.
public interface IBXListener
{
    void onAdLoadClosed();
    void onAdWinClosed();
    void onAdLoseClosed();
    void onAdRewardedClosed(bool shouldGiveReward);
    void onAdExitClosed();
    void onConsentResult(bool hasChanged, bool actualValue, bool restartApp);
}
