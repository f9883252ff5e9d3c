/*
 * Static C# facade over native functions linked into the iOS app binary. Each private extern
 * marked DllImport("__Internal") binds to the native symbol of the same name, and each public
 * IxviRo method passes its arguments through unchanged and returns the native result. The calls
 * cover start-up, game and menu events, ad and server state queries, Game Center, property
 * lookups, native alerts, rewarded video and language. Native functions that return text hand back
 * a pointer, which the wrappers copy into a managed string. No state is kept on the C# side.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The externs are resolved when first called, so on a platform where these symbols are not linked
/// in, calling a wrapper throws at that call rather than at startup.
/// </summary>
public class IxviroIOSPlugin {
	/*	---------------CORE----------------------------*/
	[DllImport ("__Internal")]
	private static extern void Init (int aCountShowOnWin, int aCountShowOnDie, int aCountShowOnPlay, int aCountShowOnCustomEvent, bool aTestmode);

	/// <summary>
	/// Level comes first and world second; OnLose takes the same pair in the same order.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void OnWin (int level, int world);
	[DllImport ("__Internal")]
	private static extern void OnLose (int level, int world);

	[DllImport ("__Internal")]
	private static extern void CacheInterstitial ();

	/// <summary>
	/// Enter and Exit calls are independent; nothing here checks that an Enter is later matched by
	/// its Exit.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void ExitStoreMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterStoreMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterExitSettingsMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterSettingsMenu ();
	[DllImport ("__Internal")]
	private static extern void ExitSelectLevelMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterSelectLevelMenu ();
	[DllImport ("__Internal")]
	private static extern void ExitSelectWorldMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterSelectWorldMenu ();
	[DllImport ("__Internal")]
	private static extern void ExitMainMenu ();
	[DllImport ("__Internal")]
	private static extern void EnterMainMenu ();
	[DllImport ("__Internal")]
	private static extern void ExitGame ();
	[DllImport ("__Internal")]
	private static extern void EnterGame ();
	[DllImport ("__Internal")]
	private static extern void ExitPause ();
	[DllImport ("__Internal")]
	private static extern void EnterPause ();
	/// <summary>
	/// C# strings are marshaled to null-terminated native strings for the call.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void ExitCustomPlace (string aPlace);
	[DllImport ("__Internal")]
	private static extern void EnterCustomPlace (string aPlace);
	[DllImport ("__Internal")]
	private static extern void OnExit ();
	[DllImport ("__Internal")]
	private static extern void BeforeExit ();
	[DllImport ("__Internal")]
	private static extern void ShouldExit ();
	[DllImport ("__Internal")]
	private static extern void OnMoreGames ();
	[DllImport ("__Internal")]
	private static extern void OnPurchaseItem (string aItemCode);
	[DllImport ("__Internal")]
	private static extern void OnCustomPlace (string aPlace, string aParameter);
	[DllImport ("__Internal")]
	private static extern void OnInsideGame ();
	[DllImport ("__Internal")]
	private static extern void OnCustomEvent ();
	/// <summary>
	/// These queries return the native answer directly; the C# side keeps no copy between calls.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern bool IsBannerShowing ();
	[DllImport ("__Internal")]
	private static extern bool IsP2Available ();
	[DllImport ("__Internal")]
	private static extern bool IsP1Available ();
	[DllImport ("__Internal")]
	private static extern bool IsAdsEnabled ();

	[DllImport ("__Internal")]
	private static extern void SetAdsEnabled (bool aEnabled);
	[DllImport ("__Internal")]
	private static extern void SetTestCommands (string aCommands);
	/// <summary>
	/// Returns a native int. The caller's default is passed along unchanged.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern int GetServerVariables (string aName, int aDefaultValue);
	[DllImport ("__Internal")]
	private static extern bool IsServerRequestCompleted ();
	/*	---------------CORE----------------------------*/


	/*	---------------EXTENDED CORE--------------------*/

	[DllImport ("__Internal")]
	private static extern void onLoaded ();

	[DllImport ("__Internal")]
	private static extern void onShare (string aSubject, string aMessage, string aUrl);

	/*	---------------GAMECENTER----------------------------*/
	[DllImport ("__Internal")]
	private static extern void initGameCenterServices ();
	[DllImport ("__Internal")]
	private static extern void showLeaderboards ();
	[DllImport ("__Internal")]
	private static extern void showAchievements ();
	/// <summary>
	/// The score is a 64-bit long, so values beyond int range reach native code intact.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void submitLeaderboard (string aIDLeaderboar, long aScore);
	[DllImport ("__Internal")]
	private static extern void submitAchievement (string aIDAchievement, double aPercent);
	/*	---------------GAMECENTER----------------------------*/

	/*	---------------PLIST---------------------------------*/
	[DllImport ("__Internal")]
	private static extern IntPtr getStringProperty (string aProperty, string aDefault);

	[DllImport ("__Internal")]
	private static extern int getIntProperty (string aProperty, int aDefault);

	[DllImport ("__Internal")]
	private static extern bool shouldShowonrate ();
	/*	---------------PLIST---------------------------------*/
	/*	---------------Alert---------------------------------*/
	[DllImport ("__Internal")]
	private static extern void ShowMsgWithCB (string aGameobject, string aCallbackMethod, string aTitle, string aMessage);

	/*	---------------FULLSCREEN VIDEOADS------------------ */
	[DllImport ("__Internal")]
	private static extern void setAdReward (int aReward);

	/// <summary>
	/// Rewarded ads are queried through two separate checks: whether an ad can be shown and whether
	/// a reward is available. getAdReward reads the amount as an int.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern bool isRewardedAdAvailableToShow ();

	[DllImport ("__Internal")]
	private static extern void showRewardedAd ();

	[DllImport ("__Internal")]
	private static extern bool isAdRewardAvailable ();

	[DllImport ("__Internal")]
	private static extern int getAdReward ();

	/*	---------------FULLSCREEN VIDEOADS------------------ */
	
	/*	---------------LANGUAGE------------------ */
	[DllImport ("__Internal")]
	private static extern IntPtr getApplicationLanguage();

	[DllImport ("__Internal")]
	private static extern void setApplicationLanguage(string aLanguage);

	[DllImport ("__Internal")]
	private static extern IntPtr getStringLanguage(string aValue);
	/*	---------------LANGUAGE------------------ */

	/*	---------------EXTENDED CORE--------------------*/

	public static void IxviRoInit (int aCountShowOnWin, int aCountShowOnDie, int aCountShowOnPlay, int aCountShowOnCustomEvent,
	                              bool aTestmode)
	{
		// The four counts are passed in the order win, die, play, custom event. They are all int,
		// so swapped arguments would not be caught by the compiler.
		Init (aCountShowOnWin, aCountShowOnDie, aCountShowOnPlay, aCountShowOnCustomEvent, aTestmode);
	}

	public static void IxviRoOnWin (int level, int world)
	{
		OnWin (level, world);
	}

	public static void IxviRoOnLose (int level, int world)
	{
		OnLose (level, world);
	}

	public static void IxviRoCacheInterstitial ()
	{
		CacheInterstitial ();
	}

	public static void IxviRoExitStoreMenu ()
	{
		ExitStoreMenu ();
	}

	public static void IxviRoEnterStoreMenu ()
	{
		EnterStoreMenu ();
	}

	public static void IxviRoEnterExitSettingsMenu ()
	{
		EnterExitSettingsMenu ();
	}

	public static void IxviRoEnterSettingsMenu ()
	{
		EnterSettingsMenu ();
	}

	public static void IxviRoExitSelectLevelMenu ()
	{
		ExitSelectLevelMenu ();
	}

	public static void IxviRoEnterSelectLevelMenu ()
	{
		EnterSelectLevelMenu ();
	}

	public static void IxviRoExitSelectWorldMenu ()
	{
		ExitSelectWorldMenu ();
	}

	public static void IxviRoEnterSelectWorldMenu ()
	{
		EnterSelectWorldMenu ();
	}

	public static void IxviRoExitMainMenu ()
	{
		ExitMainMenu ();
	}

	public static void IxviRoEnterMainMenu ()
	{
		EnterMainMenu ();
	}

	public static void IxviRoExitGame ()
	{
		ExitGame ();
	}

	public static void IxviRoEnterGame ()
	{
		EnterGame ();
	}

	public static void IxviRoExitPause ()
	{
		ExitPause ();
	}

	public static void IxviRoEnterPause ()
	{
		EnterPause ();
	}

	public static void IxviRoExitCustomPlace (string aPlace)
	{
		ExitCustomPlace (aPlace);
	}

	public static void IxviRoEnterCustomPlace (string aPlace)
	{
		EnterCustomPlace (aPlace);
	}

	public static void IxviRoOnExit ()
	{
		OnExit ();
	}

	public static void IxviRoBeforeExit ()
	{
		BeforeExit ();
	}

	public static void IxviRoShouldExit ()
	{
		ShouldExit ();
	}

	public static void IxviRoOnMoreGames ()
	{
		OnMoreGames ();
	}

	public static void IxviRoOnPurchaseItem (string aItemCode)
	{
		OnPurchaseItem (aItemCode);
	}

	public static void IxviRoOnCustomPlace (string aPlace, string aParameter)
	{
		OnCustomPlace (aPlace, aParameter);
	}

	/// <summary>
	/// Spelled IxviroOnInsideGame, unlike the other IxviRo wrappers; callers must use that exact
	/// casing.
	/// </summary>
	public static void IxviroOnInsideGame ()
	{
		OnInsideGame ();
	}

	public static void IxviRoOnCustomEvent ()
	{
		OnCustomEvent ();
	}

	public static bool IxviRoIsBannerShowing ()
	{
		return IsBannerShowing ();
	}

	public static bool IxviRoIsP2Available ()
	{
		return IsP2Available ();
	}

	public static bool IxviRoIsP1Available ()
	{
		return IsP1Available ();
	}

	public static bool IxviRoIsAdsEnabled ()
	{
		return IsAdsEnabled ();
	}

	public static void IxviRoSetAdsEnabled (bool aEnabled)
	{
		SetAdsEnabled (aEnabled);
	}

	public static void IxviRoSetTestCommands (string aCommands)
	{
		SetTestCommands (aCommands);
	}

	public static int IxviRoGetServerVariables (string aName, int aDefaultValue)
	{
		// The native value is returned as is, with no caching or range check on this side.
		return GetServerVariables (aName, aDefaultValue);
	}

	public static bool IxviRoIsServerRequestCompleted ()
	{
		return IsServerRequestCompleted ();
	}

	public static void IxviRoOnLoaded ()
	{
		onLoaded ();
	}

	public static void IxviRoOnShare (string subject, string message, string url)
	{
		// The three strings are passed in the order subject, message, url.
		onShare (subject, message, url);
	}

	/*	---------------GAMECENTER----------------------------*/

	public static void IxviRoInitGameCenterServices ()
	{
		initGameCenterServices ();
	}

	public static void IxviRoShowLeaderboards ()
	{
		showLeaderboards ();
	}

	public static void IxviRoShowAchievements ()
	{
		showAchievements ();
	}

	public static void IxviRoSubmitLeaderboard (string aIDLeaderboard, long aScore)
	{
		// The leaderboard ID and the score are forwarded without validation.
		submitLeaderboard (aIDLeaderboard, aScore);
	}

	public static void IxviRoSubmitAchievement (string aIDAchievement, double aPercent)
	{
		// aPercent is passed through unchanged. No range check is made here, so the caller and
		// native code must agree on its scale.
		submitAchievement (aIDAchievement, aPercent);
	}
	/*	---------------GAMECENTER----------------------------*/

	/*	---------------PLIST---------------------------------*/
	public static string IxviRoGetStringProperty (string aProperty, string aDefault)
	{
		// PtrToStringAnsi copies bytes up to the first zero into a new managed string, and returns
		// null for a null pointer. The pointer is not kept after the copy.
		return Marshal.PtrToStringAnsi (getStringProperty (aProperty, aDefault));
	}

	public static int IxviRoGetIntProperty (string aProperty, int aDefault)
	{
		return getIntProperty (aProperty, aDefault);
	}

	public static bool IxviRoShouldShowonrate ()
	{
		return shouldShowonrate ();
	}

	public static void IxviRoShowMsgWithCB (string aGameobject, string aCallbackMethod, string aTitle, string aMessage)
	{
		// Returns at once; any answer comes later through the named GameObject and method, not
		// through a return value.
		ShowMsgWithCB (aGameobject, aCallbackMethod, aTitle, aMessage);
	}

	/*	---------------FULLSCREEN VIDEOADS------------------ */
	public static void IxviRoSetAdReward (int aReward)
	{
		setAdReward (aReward);
	}

	public static bool IxviRoIsRewardedAdAvailableToShow ()
	{
		return isRewardedAdAvailableToShow ();
	}

	public static void IxviRoShowRewardedAd ()
	{
		// Returns nothing, so callers learn the outcome through the availability checks below.
		showRewardedAd ();
	}

	public static bool IxviRoIsAdRewardAvailable ()
	{
		return isAdRewardAvailable ();
	}

	public static int IxviRoGetAdReward ()
	{
		// Returns whatever amount native code holds; nothing here compares it with the value given
		// to IxviRoSetAdReward.
		return getAdReward ();
	}

	/*	---------------FULLSCREEN VIDEOADS------------------ */
	
	/*	---------------LANGUAGE------------------ */
	public static string IxviRoGetApplicationLanguage() {
		// Uses the same pointer-to-string conversion as IxviRoGetStringProperty, so a null pointer
		// yields a null string.
		return Marshal.PtrToStringAnsi( getApplicationLanguage() );
	}
	
	public static void IxviRoSetApplicationLanguage(string aLanguage) {
		// The language string is passed unchanged; no format is checked here.
		setApplicationLanguage(aLanguage);
	}
	
	public static string IxviRoGetStringLanguage(string aValue) {
		// Looks up aValue through native code and converts the returned pointer the same way, so a
		// null pointer yields a null string.
		return Marshal.PtrToStringAnsi( getStringLanguage(aValue));
	}
	/*	---------------LANGUAGE------------------ */
}
