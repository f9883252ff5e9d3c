/// <summary>
/// Turns relayed gameplay events into Google service event increments. OnEnable subscribes one
/// handler to each GoogleGameEvents delegate and OnDisable removes the same handlers, so increments
/// happen only while this component is enabled. Most handlers add 1 to a fixed event ID for each
/// action. The coin, power-up and distance handlers also compare the passed total with a goal field
/// and add 1 to a run-total event when that goal is met.
/// </summary>
public class GoogleQuests : UnityEngine.MonoBehaviour
{
	private const string IDEventJuntarMoneda = "YOUR_EVENT_ID_COLLECT_COIN";
	private const string IDEventJuntarMonedaIman = "YOUR_EVENT_ID_COLLECT_COIN_MAGNET";
	private const string IDEventJuntarMonedaJetpack = "YOUR_EVENT_ID_COLLECT_COIN_JETPACK";
	private const string IDEventDeslizarseDebajoObstaculo = "YOUR_EVENT_ID_SLIDE_UNDER_OBSTACLE";
	private const string IDEventSaltarBotas = "YOUR_EVENT_ID_JUMP_BOOTS";
	private const string IDEventAbrirCajaChina = "YOUR_EVENT_ID_OPEN_BONUS_BOX";
	private const string IDEventAbrirCaja = "YOUR_EVENT_ID_OPEN_BOX";
	private const string IDEventRecorrerTotalMetrosPartida = "YOUR_EVENT_ID_TOTAL_DISTANCE";
	private const string IDEventJuntarTotalMonedasPartida = "YOUR_EVENT_ID_TOTAL_COINS";
	private const string IDEventJuntarTotalPowerupsPartida = "YOUR_EVENT_ID_TOTAL_POWERUPS";

	/// <summary>
	/// Goals that the totals passed in by GoogleGameEvents are checked against.
	/// </summary>
	private int totalMetrosPartida = 15000;
	private int totalMonedasPartida = 1500;
	private int totalPowerUpsPartida = 15;
	/// <summary>
	/// Last distance seen, kept so the distance goal counts once per crossing instead of on every
	/// call above it.
	/// </summary>
	private float metrosAnteriores;

	private void OnEnable ()
	{
		GoogleGameEvents.OnCoinCollected += CoinCollected;
		GoogleGameEvents.OnCoinCollectedJetPack += CoinCollectedJetPack;
		GoogleGameEvents.OnCoinCollectedMagnet += CoinCollectedMagnet;
		GoogleGameEvents.OnCrouchUnderObstacle += CrouchUnderObstacle;
		GoogleGameEvents.OnJumpBoots += JumpBoots;
		GoogleGameEvents.OnOpenSurpriseBox += OpenSurpriseBox;
		GoogleGameEvents.OnOpenSurpriceBoxBonus += OpenSurpriseBoxBonus;
		GoogleGameEvents.OnPickUpPowerUp += PickUpPowerUp;
		GoogleGameEvents.OnAddDistance += AddDistance;
	}

	/// <summary>
	/// The delegates are static, so without this a disabled or destroyed component would keep
	/// receiving calls.
	/// </summary>
	private void OnDisable ()
	{
		GoogleGameEvents.OnCoinCollected -= CoinCollected;
		GoogleGameEvents.OnCoinCollectedJetPack -= CoinCollectedJetPack;
		GoogleGameEvents.OnCoinCollectedMagnet -= CoinCollectedMagnet;
		GoogleGameEvents.OnCrouchUnderObstacle -= CrouchUnderObstacle;
		GoogleGameEvents.OnJumpBoots -= JumpBoots;
		GoogleGameEvents.OnOpenSurpriseBox -= OpenSurpriseBox;
		GoogleGameEvents.OnOpenSurpriceBoxBonus -= OpenSurpriseBoxBonus;
		GoogleGameEvents.OnPickUpPowerUp -= PickUpPowerUp;
		GoogleGameEvents.OnAddDistance -= AddDistance;
	}

	private void CoinCollected (int total)
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventJuntarMoneda, 1u);
		// Exact equality: a total of exactly 1500 fires the run-total event, while 1499 or 1501 do
		// not.
		if (total == totalMonedasPartida) {
			GoogleServiceManager.instance.IncrementEvent (IDEventJuntarTotalMonedasPartida, 1u);
		}
	}

	private void CoinCollectedJetPack ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventJuntarMonedaJetpack, 1u);
	}

	private void CoinCollectedMagnet ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventJuntarMonedaIman, 1u);
	}

	private void CrouchUnderObstacle ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventDeslizarseDebajoObstaculo, 1u);
	}

	private void JumpBoots ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventSaltarBotas, 1u);
	}

	private void OpenSurpriseBox ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventAbrirCaja, 1u);
	}

	private void OpenSurpriseBoxBonus ()
	{
		GoogleServiceManager.instance.IncrementEvent (IDEventAbrirCajaChina, 1u);
	}

	/// <summary>
	/// Unlike coins, individual pickups send no event; only reaching exactly 15 counts.
	/// </summary>
	private void PickUpPowerUp (int total)
	{
		if (total == totalPowerUpsPartida) {
			GoogleServiceManager.instance.IncrementEvent (IDEventJuntarTotalPowerupsPartida, 1u);
		}
	}

	private void AddDistance (float total)
	{
		// Fires only on the call that crosses the goal: previous 14990, now 15010 increments; the
		// next call at 15020 has previous 15010, which is not below 15000, so nothing is sent. A
		// total below 15000, as at the start of a new run, re-arms it.
		if (total >= totalMetrosPartida && metrosAnteriores < totalMetrosPartida) {
			GoogleServiceManager.instance.IncrementEvent (IDEventRecorrerTotalMetrosPartida, 1u);
		}
		metrosAnteriores = total;
	}

}
