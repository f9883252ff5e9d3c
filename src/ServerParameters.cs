/// <summary>
/// Parametros remotos del juego (configuracion de IxviRo) con sus valores por defecto.
/// </summary>
public class ServerParameters
{
	/// <summary>
	/// Created lazily on the first Instance read; its values stay at the property initializers
	/// until Initialize runs.
	/// </summary>
	private static ServerParameters s_instance = null;

	/// <summary>
	/// Default upgrade price per level index, each double the one before: 500, then 1000, and so on
	/// up to 8000.
	/// </summary>
	private static readonly int[] UpgradePrices = { 500, 1000, 2000, 4000, 8000 };

	public static ServerParameters Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ServerParameters();
			}
			return s_instance;
		}
	}

	public int SpeedMultiplier { get; private set; } = 100;
	public bool ShowExitPopup { get; private set; } = true;
	public float ContinueTime { get; private set; } = 5f;
	public int HideReviveAdAlternativeTimes { get; private set; } = 0;
	public int StarterOptionModeAlternative { get; private set; } = 0;
	public bool HideReviveAdWhenHighscore { get; private set; } = false;
	public int ReviveAdHighscoreDifference { get; private set; } = 0;
	public int ReviveAdPerGame { get; private set; } = 1;
	public int ReviveAdAlternativeScorePercent { get; private set; } = 50;
	public bool ReviveAdAvailable { get; private set; } = true;
	public int MaxBuyReviveOptionQuantity { get; private set; } = 3;
	public int MaxHoursBetweenReviveShows { get; private set; } = 24;
	public int BoardsConsumablePrice { get; private set; } = 300;
	public int FreeCoinsAdReward { get; private set; } = 100;
	public bool FreeCoinsAdAvailable { get; private set; } = true;
	public bool TapjoyStoreEnabled { get; private set; } = false;
	public int CoinsPackMultiplier { get; private set; } = 100;

	/// <summary>
	/// Each property passes its current value to GetIntProperty as the default, so a key the remote
	/// config lacks keeps it; a second call therefore falls back to what the first call read, not
	/// to the initializers.
	/// </summary>
	public void Initialize()
	{
		IxviRo ixviRo = IxviRo.GetInstance();
		SpeedMultiplier = ixviRo.GetIntProperty("speedMultiplier", SpeedMultiplier);
		// Booleans travel as ints: the default true is sent as 1, and any remote value other than
		// 0 reads as true, e.g. 2 gives true.
		ShowExitPopup = ixviRo.GetIntProperty("showExitPopup", ShowExitPopup ? 1 : 0) != 0;
		// The float is read as a whole number: the default 5f is passed as 5, and any fraction in
		// it would be cut off (5.5f would become 5).
		ContinueTime = ixviRo.GetIntProperty("continueTime", (int)ContinueTime);
		HideReviveAdAlternativeTimes = ixviRo.GetIntProperty("hideReviveAdAlternativeTimes", HideReviveAdAlternativeTimes);
		StarterOptionModeAlternative = ixviRo.GetIntProperty("starterOptionModeAlternative", StarterOptionModeAlternative);
		HideReviveAdWhenHighscore = ixviRo.GetIntProperty("hideReviveAdWhenHighscore", HideReviveAdWhenHighscore ? 1 : 0) != 0;
		ReviveAdHighscoreDifference = ixviRo.GetIntProperty("reviveAdHighscoreDifference", ReviveAdHighscoreDifference);
		ReviveAdPerGame = ixviRo.GetIntProperty("reviveAdPerGame", ReviveAdPerGame);
		ReviveAdAlternativeScorePercent = ixviRo.GetIntProperty("reviveAdAlternativeScorePercent", ReviveAdAlternativeScorePercent);
		ReviveAdAvailable = ixviRo.GetIntProperty("reviveAdAvailable", ReviveAdAvailable ? 1 : 0) != 0;
		MaxBuyReviveOptionQuantity = ixviRo.GetIntProperty("maxBuyReviveOptionQuantity", MaxBuyReviveOptionQuantity);
		MaxHoursBetweenReviveShows = ixviRo.GetIntProperty("maxHoursBetweenReviveShows", MaxHoursBetweenReviveShows);
		BoardsConsumablePrice = ixviRo.GetIntProperty("boardsConsumablePrice", BoardsConsumablePrice);
		FreeCoinsAdReward = ixviRo.GetIntProperty("freeCoinsAdReward", FreeCoinsAdReward);
		FreeCoinsAdAvailable = ixviRo.GetIntProperty("freeCoinsAdAvailable", FreeCoinsAdAvailable ? 1 : 0) != 0;
		TapjoyStoreEnabled = ixviRo.GetIntProperty("tapjoyStoreEnabled", TapjoyStoreEnabled ? 1 : 0) != 0;
		CoinsPackMultiplier = ixviRo.GetIntProperty("coinsPackMultiplier", CoinsPackMultiplier);
	}

	// Cantidad que da cada paquete de la tienda: revivepack en revividas, coinspackN en monedas.
	public int GetIAPPackQuantity(string productId)
	{
		int quantity = 0;
		switch (productId)
		{
			case "revivepack": quantity = 5; break;
			case "coinspack1": quantity = 2500; break;
			case "coinspack2": quantity = 7500; break;
			case "coinspack3": quantity = 20000; break;
			case "coinspack4": quantity = 50000; break;
			case "coinspack5": quantity = 120000; break;
			case "coinspack6": quantity = 300000; break;
		}
		// Unknown ids, removeads among them, start at 0; the remote key is the id plus Quantity,
		// e.g. coinspack2Quantity overrides 7500. It is read on each call, not stored by
		// Initialize.
		return IxviRo.GetInstance().GetIntProperty(productId + "Quantity", quantity);
	}

	public int GetJetpackUpgradePrice(int level)
	{
		return getUpgradePrice("jetpack", level);
	}

	public int GetMagnetUpgradePrice(int level)
	{
		return getUpgradePrice("magnet", level);
	}

	public int GetShoesUpgradePrice(int level)
	{
		return getUpgradePrice("shoes", level);
	}

	public int GetScoreMultiplierUpgradePrice(int level)
	{
		return getUpgradePrice("scoremultiplier", level);
	}

	public int GetBoardUpgradePrice(int level)
	{
		return getUpgradePrice("board", level);
	}

	// Precio de subir del nivel level (0..4) al siguiente.
	private int getUpgradePrice(string powerUp, int level)
	{
		// The key is the power-up name, UpgradePrice and the level, e.g. magnet at level 3 reads
		// magnetUpgradePrice3 with default 4000. UpgradePrices[level] is evaluated before the
		// call, so any other level throws IndexOutOfRangeException even if the remote key exists.
		return IxviRo.GetInstance().GetIntProperty(powerUp + "UpgradePrice" + level, UpgradePrices[level]);
	}
}
