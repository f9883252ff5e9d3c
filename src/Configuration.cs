using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using AlbeTix.CrossPromotion;

public class Configuration 
{
	//Attributes
	private static Configuration g_instance;
	
	//Preferences
	private eScene _initialGui;
	private eScene _lastGui;
	private DateTime _lastFacebookPopup;
	private DateTime _lastFacebookInvite;
	private DateTime _lastFacebookSendGift;
	private DateTime _lastDoubleCoins;
	private bool _openStoreCoinsTab;
	private bool _testVersion;
	private bool _useCoinsTest;
	private bool _useStreetTest;
	private bool _parseSavePending;
	private float _lastSaveCoins;
	private bool _receivingGifts;
	private bool _sound;
	protected static bool m_tutorialFinish;
	private eSkinType _storeSkin;
	private int m_numberInInitSession;
	private long m_timeWhenInstalled = -1 ;
	const string playerPrefsSession = "quantity_session";

	const int m_timeInvertalShowStarterPack = 30;
	const int m_timeAvailabletarterPack1 = 168;
	const int m_timeAvailabletarterPack2 = 168;
	const int m_hoursInvertalShowPushIAP = 12;

	/**	Class Methods.	**/
	public Configuration()
	{
		_sound = PlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
		InitTime();
		InitNumberRun();
	}
	 
	public static Configuration Instance {
		get {
			if (g_instance == null) {
				g_instance = new Configuration();
				int skinType = (int)g_instance.getSkinType();
				if(skinType == 100){
					g_instance.setSkinType(eCharacterType.character1, eSkinType.skin0);
					g_instance.setCharacterType(eCharacterType.character1);
				}
				if(PlayerPrefs.HasKey("BestScore")){
					if(!PlayerPrefs.HasKey("VsGame")){
						PlayerPrefs.SetInt("VsGame", 1);
					}
				}else{
					PlayerPrefs.SetInt("VsGame", 0);
				}
				m_tutorialFinish = PlayerPrefs.GetInt("TutorialFinishedAndroid", 0) == 1 ? true : false;
			}
			return g_instance;
		}
	}

	//Gui
	public eScene LastGui { get { return this._lastGui; } set { this._lastGui = value; } }
	public eScene InitialGui { get { return this._initialGui; } set { this._initialGui = value; } }

	//Preferences
	public bool OpenStoreCoinsTab { get { return this._openStoreCoinsTab; } set { this._openStoreCoinsTab = value; } }
	public bool TestVersion { get { return this._testVersion; } set { this._testVersion = value; } }
	public bool UseCoinsTest { get { return this._useCoinsTest; } set { this._useCoinsTest = value; } }
	public bool UseStreetTest { get { return this._useStreetTest; } set { this._useStreetTest = value; } }

	public void NoUsarResetGame() {
		Debug.LogError("********************   RESET GAME   ********************");
		PlayerPrefs.DeleteAll();
		MyStore.Instance.ResetStore();
		setTutorialFinished();
		_sound = false;
		changeSound();
	}

	public bool NoShareInGameOver { get; set; }
		
	public bool ReceivingGifts
	{ 
		get { return this._receivingGifts; } set { this._receivingGifts = value; }
	}					
 	public bool GiftSent { get; set; }

	#region SyncOptions
	 private List<string> getOptionsKeysToSync() {
		return new List<string>{
			"CharacterTypeAndroid",
			"BoardTypeAndroid",
			"SkinTypeAndroid",
			"TutorialFinishedAndroid",
			"Sound"
		};
	}	
	#endregion

	public eCharacterType getCharacterType() {
		return (eCharacterType)PlayerPrefs.GetInt("CharacterTypeAndroid", 1);
	}
	
	public void setCharacterType(eCharacterType pType) {
		PlayerPrefs.SetInt("CharacterTypeAndroid", (int)pType);
  	}
  	
  	public eBoardType getBoardType() {
		return (eBoardType)PlayerPrefs.GetInt("BoardTypeAndroid", 0);
	}
	
	public void setBoardType(eBoardType pType) {
		PlayerPrefs.SetInt("BoardTypeAndroid", (int)pType);
  	}
  	
  	public eSkinType getSkinType() {
		return (eSkinType)PlayerPrefs.GetInt("SkinTypeAndroid", 0);
	}
	
	public void setSkinType(eCharacterType pCharacterType, eSkinType pSkinType) {
		PlayerPrefs.SetInt("SkinTypeAndroid", (int)pSkinType);
  	}
  	

  	
  	public eSkinType storeSkin { get { return this._storeSkin; } set { this._storeSkin = value; } }
	
	public bool changeSound() {
		_sound = !getSound();
		PlayerPrefs.SetInt( "Sound" , (_sound) ? 1 : 0 );
		return _sound;
	}
	public bool getSound() { return this._sound; }
	

	public bool getLoginLeaderboardShowed()
	{
		return PlayerPrefs.GetInt("LoginLeaderboardShowed", 0) == 1 ? true : false;
	}
	
	public void setLoginLeaderboardShowed()
	{
		PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
	}
	
	public bool getShowFacebookShare()
	{
		bool showFbShare = false;
		
		DateTime now = System.DateTime.Now;
		if ((now - _lastFacebookPopup).TotalMinutes > IxviRo.GetInstance().GetIntProperty("fb_share_repeat_show", 5))
		{
			showFbShare = true;
			_lastFacebookPopup = now;
		}
		
		return showFbShare;
	}
	
	public void resetShowFacebookShare() {
		_lastFacebookPopup = System.DateTime.Now;
	}
	
	public bool getShowFacebookInvite()
	{
		bool showFbShare = false;
		
		DateTime now = System.DateTime.Now;
		if ((now - _lastFacebookInvite).TotalMinutes > IxviRo.GetInstance().GetIntProperty("fb_invite_repeat_show", m_timeInvertalShowStarterPack))
		{
			showFbShare = true;
		}
		
		return showFbShare;
	}
	
	public void resetShowFacebookInvite() {
		_lastFacebookInvite = System.DateTime.Now;
	}
	
	public bool getShowFacebookSendGift()
	{
		bool showFbShare = false;
		
		DateTime now = System.DateTime.Now;
		if ((now - _lastFacebookSendGift).TotalMinutes > IxviRo.GetInstance().GetIntProperty("fb_sendgift_repeat_show", 60))
		{
			showFbShare = true;
		}
		
		return showFbShare;
	}
	
	public void resetShowFacebookSendGift() {
		_lastFacebookSendGift = System.DateTime.Now;
	}
		
	public bool getTutorialFinished()
	{
		return m_tutorialFinish;
	}
	
	public void setTutorialFinished ()
	{
		PlayerPrefs.SetInt("TutorialFinishedAndroid", 1);
		m_tutorialFinish = true;
	}

	public int getBestScore()
	{
		string key = "BestScore";
		return PlayerPrefs.GetInt(key, 0);
	}
	
	public void reportScore(int pScore)
	{
		string key = "BestScore";
		if(PlayerPrefs.GetInt(key, 0) < pScore)
			PlayerPrefs.SetInt(key, pScore);
	}
	
	public int GenerateInternalGiftId(List<object> data)
	{
		int lastId = 0;
		
		foreach (Dictionary<string, object> obj in data)
		{
			int id = int.Parse(obj["id"].ToString());
			if (id >= lastId)
				lastId = id + 1;
		}
		
		return lastId;
	}

	public List<object> getGiftData()
	{
		List<object> data = Facebook.MiniJSON.Json.Deserialize(PlayerPrefs.GetString("GiftData", "")) as List<object>;
		return data != null ? data : new List<object>();
	}

	public void setGiftData(List<object> data)
	{
		PlayerPrefs.SetString("GiftData", Facebook.MiniJSON.Json.Serialize(data));
	}

	public void setSaveSyncPending()
	{
		_parseSavePending = true;
	}

	// La nube no guarda nada distinto de lo local: queda sincronizado.
	public void LoadSyncFacebook(AlbeTix.Parse.Parser storage, Action callback)
	{
		_parseSavePending = false;
		callback();
	}
		
	public int getMaxMissionTier()
	{
		return PlayerPrefs.GetInt("missionT_", 0);
	}
	
	public void setMaxMissionTier( int pTier )
	{
		PlayerPrefs.SetInt("missionT_", pTier);
	}
	
	public int getMaxMissionRewardLevel()
	{
		return PlayerPrefs.GetInt("missionRL_", 0);
	}
	
	public void setMaxMissionRewardLevel( int pTier )
	{
		PlayerPrefs.SetInt("missionRL_", pTier);
	}
	
	public eMissionState getMissionState(Mission pMission)
	{
		return (eMissionState)PlayerPrefs.GetInt("missionS_" + pMission.Id, 0);
	}
	
	public void setMissionState(Mission pMission)
	{
		PlayerPrefs.SetInt("missionS_" + pMission.Id, (int)pMission.State);
	}
	
	public int getMissionProgress(Mission pMission)
	{
		return PlayerPrefs.GetInt("missionP_" + pMission.Id, 0);
	}
	
	public void setMissionProgress(Mission pMission)
	{
		PlayerPrefs.SetInt("missionP_" + pMission.Id, pMission.Progress);
	}
	
	public int getMissionCompletedOrder(Mission pMission)
	{
		return PlayerPrefs.GetInt("missionCO_" + pMission.Id, 0);
	}
	
	public void setMissionCompletedOrder(Mission pMission)
	{
		PlayerPrefs.SetInt("missionCO_" + pMission.Id, pMission.CompletedOrder);
	}
	
	public eMissionRewardState getMissionRewardState(MissionReward pMission)
	{
		return (eMissionRewardState)PlayerPrefs.GetInt("missionRS_" + pMission.Id, 0);
	}
	
	public void setMissionRewardState(MissionReward pMission)
	{
		PlayerPrefs.SetInt("missionRS_" + pMission.Id, (int)pMission.State);
	}
	
	public int getMissionRewardProgress(MissionReward pMission)
	{
		return PlayerPrefs.GetInt("missionRP_" + pMission.Id, 0);
	}
	
	public void setMissionRewardProgress(MissionReward pMission)
	{
		PlayerPrefs.SetInt("missionRP_" + pMission.Id, pMission.Progress);
	}
	
	
	public bool isShowRate() {
		bool showRate = false;

		bool isFirstShow = (UnityEngine.PlayerPrefs.GetInt("showFirstRate", 0) == 0) ? true : false;
		if(isFirstShow){
			int showRateFirstTime = IxviRo.GetInstance().GetIntProperty("first_rate_frequency",6);
			if(Instance.getGameRun() >= showRateFirstTime){
				showRate = true;
				PlayerPrefs.SetInt("showFirstRate",1);
			}
		}else{
			int nextRateCounter = PlayerPrefs.GetInt("CounterNextShowRate", 0);
			int showRateCounter = IxviRo.GetInstance().GetIntProperty("ShowRateCount",6);
			if(nextRateCounter == 0){
				nextRateCounter = getGameRun() + showRateCounter;
				PlayerPrefs.SetInt("CounterNextShowRate", nextRateCounter);
			}
			if(getGameRun() >= nextRateCounter){
				showRate = true;
				nextRateCounter = getGameRun() + showRateCounter;
				PlayerPrefs.SetInt("CounterNextShowRate", nextRateCounter);
			}
		}

		return showRate;
	}


	public ePlayerLikeState getPlayerLikeGame()
	{
		return (ePlayerLikeState)PlayerPrefs.GetInt("PlayerLikeGame", 0);
	}
	
	public void setPlayerLikeGame( ePlayerLikeState pLike )
	{
		PlayerPrefs.SetInt("PlayerLikeGame", (int)pLike);
	}

	public void InitNumberRun(){
		m_numberInInitSession = getGameRun();
	}

	public int getGameRun()
	{
		return PlayerPrefs.GetInt("GameRun", 0);
	}
	
	public  void addGameRun()
	{
		PlayerPrefs.SetInt("GameRun", PlayerPrefs.GetInt("GameRun", 0)+1);
	}

	public int GetNumberRunInSession(){
		return getGameRun() - m_numberInInitSession;
	}
	
	public bool getExistOtherGuis() {
		bool existOtherGuis = false;
		//Si encuentra botón de cross hay que cerrarlo. Control directo para liberar recuresos rapido.
		if(UnityEngine.Object.FindObjectOfType<ACPView>() != null){
			CrossPromotionManager.Instance.DestroyAd();
			existOtherGuis = true;
		}else if(GameObject.FindGameObjectsWithTag("Gui").Length > 1){
			existOtherGuis = true;
		}
		
		return existOtherGuis;
	}

	#region i18n

	private static string currentLanguage = string.Empty;

  public static string CurrentLanguage 
  {
   get {
    if (currentLanguage == string.Empty) {
     updateCurrentLanguage();
    }
    return currentLanguage;
   }
  }

	public static void updateCurrentLanguage ()
	{
		currentLanguage = IxviRo.GetInstance().GetApplicationLanguage();
	}

	public static string GetPointLanguage(int value) {
		string pointValue = value.ToString();

		if (currentLanguage == string.Empty) {
			updateCurrentLanguage();
		}

		if (currentLanguage == "es") {
			pointValue = value.ToString ("#,#").Replace (",", ".");

		}else if (currentLanguage == "en") {
			pointValue = value.ToString ("#,#");

		}else if (currentLanguage == "ru") {
			pointValue = value.ToString ("#,#").Replace (",", ".");
		}else if (currentLanguage == "pt") {
			pointValue = value.ToString ("#,#").Replace (",", ".");
		}else{
			pointValue = value.ToString ("#,#");
		}
		if(value == 0){
			return "0";
		}else{
			return pointValue;
		}
	}
	
	public static string GetPointLanguageDecimal(string value) {
		string pointValue = value.ToString();
		
		if (currentLanguage == string.Empty) {
			updateCurrentLanguage();
		}
		
		if (currentLanguage == "es"){
			pointValue = value.Replace(".", ",");
			
		}else if (currentLanguage == "en"){
			pointValue = value.Replace(",", ".");
			
		}else if (currentLanguage == "ru"){
			pointValue = value.Replace(".", ",");
		}else if (currentLanguage == "pt"){
			pointValue = value.Replace(".", ",");
		}else{
			pointValue = value.Replace(",", ".");
		}
		return pointValue;
	}
	#endregion

	public static int GetQuantitySession(){
		return PlayerPrefs.GetInt(playerPrefsSession, 0);
	}

	public static void AddQuantitySession(){
		PlayerPrefs.SetInt(playerPrefsSession, GetQuantitySession()+1);
	}

	#region InitPlayerPopups

	public void InitTime(){
		
		m_timeWhenInstalled = Convert.ToInt64(PlayerPrefs.GetString("timeWhenInstalled","0"));
		if(m_timeWhenInstalled==0){
			DateTime dateNow = DateTime.Now;
			m_timeWhenInstalled = dateNow.Ticks;
			PlayerPrefs.SetString("timeWhenInstalled", Convert.ToString(dateNow.Ticks.ToString()));
			PlayerPrefs.SetString("nextShowStarterPack", Convert.ToString(dateNow.Ticks.ToString()));
			PlayerPrefs.SetString("nextShowPushIAP", Convert.ToString(dateNow.Ticks.ToString()));
		}		
	}

	public DateTime GetTimeFirstGame(){
		return new DateTime(m_timeWhenInstalled);		
	}

	public static TimeSpan GetIntervalDate(DateTime dateToFinished){
		return dateToFinished - DateTime.Now;
	}
//----------------------------------------------------------------------------------------
	TimeSpan GetIntervalDate(double numberHoursToFirstInit){
		return GetDateTimeAdd(numberHoursToFirstInit) - DateTime.Now;
	}

	DateTime GetDateTimeAdd(double hours = 0){
		return GetTimeFirstGame().AddHours(hours);
	}	

	#endregion

	#region StarterPack	

	public bool IsShowStarterPack(){
		bool isShow = false;
		if(GetNumberRunInSession() >= IxviRo.GetInstance().GetIntProperty("numberRunToShowPush", 2)){	
			if(IsShowPopupStarterPack1() || IsShowPopupStarterPack2()){
				long nextDateTicks = Convert.ToInt64(PlayerPrefs.GetString("nextShowStarterPack","0"));
				
				DateTime nextDate = new DateTime(nextDateTicks);
				if(GetIntervalDate(nextDate).Ticks < 0){
					nextDate = DateTime.Now.AddHours(GetHoursInvertalToShowStarterPack());
					nextDateTicks = nextDate.Ticks;
					PlayerPrefs.SetString("nextShowStarterPack", Convert.ToString(nextDateTicks));
					isShow = true;	
				}else{
					isShow = false;	
				}
			}
		}
		return isShow;
	}

	#region StarterPack1

	public bool IsShowPopupStarterPack1(){
		bool isAvailable = false;
		if(StarterPack1Available()){
			isAvailable = true;
		}
		return isAvailable;
	}

	public bool IsShowPopupStarterPack2(){
		bool isAvailable = false;
		if(StarterPack2Available()){
			isAvailable = true;
		}
		return isAvailable;
	}
	
	public bool StarterPack1Available(){
		bool isAvailable = true;
		if(StarterPackBought("starterpack1")){
			isAvailable = false;
		}
		if(GetTimeAvailableStarterPack1().Ticks <= 0){
				isAvailable = false;
			}
		return isAvailable;
	}

	public bool StarterPackBought(string starterPackId){
		#if UNITY_EDITOR
			return false;
		#endif
		
		if(MyStore.Instance.getProductCount(starterPackId) > 0){
			return true;
		}		
		return false;
	}

	public TimeSpan GetTimeAvailableStarterPack1(){
		return GetIntervalDate(GetHoursAvailableStarterPack1());
	}

	public DateTime GetDateToFinishStarterPack1(){
		return GetDateTimeAdd(GetHoursAvailableStarterPack1());
	}

	int GetHoursAvailableStarterPack1(){
		return IxviRo.GetInstance().GetIntProperty("timeDurationStarterPack1", m_timeAvailabletarterPack1);
	}

	#endregion

	#region StarterPack2

	public bool StarterPack2Available(){
		bool isAvailable = true;
		if(MyStore.Instance.getProductCount("starterpack2") > 0){
			isAvailable = false;
		}
		if(GetTimeAvailableStarterPack2().Ticks <= 0){
				isAvailable = false;
			}
		return isAvailable;
	}

	public TimeSpan GetTimeAvailableStarterPack2(){
		return GetIntervalDate(GetHoursAvailableStarterPack2());
	}

	public DateTime GetDateToFinishStarterPack2(){
		return GetDateTimeAdd(GetHoursAvailableStarterPack2());
	}

	int GetHoursAvailableStarterPack2(){
		return IxviRo.GetInstance().GetIntProperty("timeDurationStarterPack2", m_timeAvailabletarterPack2);
	}

	#endregion

	int GetHoursInvertalToShowStarterPack(){
		return IxviRo.GetInstance().GetIntProperty("hoursInvertalShowStarterPack", m_timeInvertalShowStarterPack);
	}



	#endregion

	#region PushIAP
		public bool IsShowPushIAP(){
			if(GetNumberRunInSession() >= IxviRo.GetInstance().GetIntProperty("numberRunToShowPush", 2)){
				bool isShow = false;
				long nextDateTicks = Convert.ToInt64(PlayerPrefs.GetString("nextShowPushIAP","0"));
				DateTime nextDate = new DateTime(nextDateTicks);
				if(GetIntervalDate(nextDate).Ticks < 0){
					ResetNextInvertalPushIAP();
					isShow = true;	
				}else{
					isShow = false;	
				}
				return isShow;
			}
			return false;
		}

		public void ResetNextInvertalPushIAP(){
			long nextDate = DateTime.Now.AddHours(GetHoursInvertalToShowPushIAP()).Ticks;
			PlayerPrefs.SetString("nextShowPushIAP", Convert.ToString(nextDate));
		}

		int GetHoursInvertalToShowPushIAP(){
			return IxviRo.GetInstance().GetIntProperty("hoursInvertalShowPushIAP", m_hoursInvertalShowPushIAP);
		}

	#endregion
}
