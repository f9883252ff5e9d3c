/*
 * Static relay between gameplay code and quest tracking. Gameplay calls a static method such as
 * CoinCollected, which invokes the matching static delegate if anyone has subscribed and otherwise
 * does nothing. GoogleQuests attaches its handlers with += and detaches them with -=. The
 * delegates are static, so subscriptions are shared process-wide and do not reset on scene loads.
 */
using System;

public class GoogleGameEvents : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The int argument is the running total supplied by the caller, which listeners compare
	/// against their own goals.
	/// </summary>
	public static Action<int> OnCoinCollected;
	public static Action OnCoinCollectedJetPack;
	public static Action OnCoinCollectedMagnet;
	public static Action OnCrouchUnderObstacle;
	public static Action OnJumpBoots;
	public static Action OnOpenSurpriseBox;
	public static Action OnOpenSurpriceBoxBonus;
	public static Action<int> OnPickUpPowerUp;
	public static Action<float> OnAddDistance;


	public static void CoinCollected (int total)
	{
		// Invoking a null delegate would throw NullReferenceException, so with no subscriber the
		// call is silently dropped.
		if (OnCoinCollected != null) {
			OnCoinCollected (total);
		}
	}

	public static void CoinCollectedJetPack ()
	{
		if (OnCoinCollectedJetPack != null) {
			OnCoinCollectedJetPack ();
		}
	}

	public static void CoinCollectedMagnet ()
	{
		if (OnCoinCollectedMagnet != null) {
			OnCoinCollectedMagnet ();
		}
	}

	public static void CrouchUnderObstacle ()
	{
		if (OnCrouchUnderObstacle != null) {
			OnCrouchUnderObstacle ();
		}
	}

	public static void JumpBoots ()
	{
		if (OnJumpBoots != null) {
			OnJumpBoots ();
		}
	}

	public static void OpenSurpriseBox ()
	{
		if (OnOpenSurpriseBox != null) {
			OnOpenSurpriseBox ();
		}
	}

	public static void OpenSurpriseBoxBonus ()
	{
		if (OnOpenSurpriceBoxBonus != null) {
			OnOpenSurpriceBoxBonus ();
		}
	}

	public static void PickUpPowerUp (int total)
	{
		if (OnPickUpPowerUp != null) {
			OnPickUpPowerUp (total);
		}
	}

	public static void AddDistance (float total)
	{
		if (OnAddDistance != null) {
			OnAddDistance (total);
		}
	}
}
