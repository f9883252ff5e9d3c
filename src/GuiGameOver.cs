using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fin de partida: puntuacion, monedas de la partida, mejor puntuacion y monedas totales.
/// </summary>
public class GuiGameOver : MonoBehaviour, IBXListener
{
	[SerializeField]
	private Text _textScore;
	[SerializeField]
	private Text _textCoins;
	[SerializeField]
	private Text _textBestScore;
	[SerializeField]
	private Text _textTotalCoins;
	[SerializeField]
	private GuiDoubleCoins _doubleCoins;
	/// <summary>
	/// Set once the reward is given; it blocks a second doubling from this screen.
	/// </summary>
	private bool _coinsDoubled;

	void Start()
	{
		SetTexts();
		// La votacion vuelve a "GuiGameOver(Clone)" por su nombre (GUIVotation): la pantalla de record no la abre.
		if (name == "GuiGameOver(Clone)")
		{
			showIconPoll();
		}
	}

	// La votacion de iconos, si hay un experimento disponible: al cerrarse llama a onAdLoseClosed.
	private void showIconPoll()
	{
		IconPollManager iconPollManager = FindObjectOfType<IconPollManager>();
		if (iconPollManager != null && iconPollManager.ExperimentsAvailable())
		{
			Game.Instance.addGui("GUIIconVotation").GetComponent<GUIVotation>().SetExperiment(iconPollManager.GetExperimentRandom());
		}
	}

	public void SetTexts()
	{
		_textScore.text = Configuration.GetPointLanguage(Game.Instance.getScore());
		_textCoins.text = Configuration.GetPointLanguage(Game.Instance.getCoinsCount());
		_textBestScore.text = Configuration.GetPointLanguage(Configuration.Instance.getBestScore());
		// The stock is cast to int, which drops any fraction.
		_textTotalCoins.text = Configuration.GetPointLanguage((int)MyStore.Instance.FindCoin().stock);
	}

	// Tras el anuncio (o la votacion) de fin de partida: pide valorar el juego cuando toca.
	public void onAdLoseClosed()
	{
		if (Configuration.Instance.isShowRate())
		{
			Configuration.Instance.LastGui = eScene.gameover;
			Game.Instance.addGui("GuiRate");
		}
	}

	// Botones de fin de partida: otra partida, o el menu principal con la partida reiniciada.
	public void Restart()
	{
		Game.Instance.setRestart();
	}

	public void MainMenu()
	{
		Game.Instance.LoadSceneIngame();
	}

	// Boton de monedas dobles: tras ver el video las monedas de la partida se doblan, una vez, y GuiDoubleCoins las cuenta.
	public void DoubleCoinsVideo()
	{
		if (!_coinsDoubled && IxviRo.GetInstance().IsRewardedAdAvailableToShow())
		{
			// This screen listens only while this ad runs, and the callback removes the listener
			// first.
			IxviRo.GetInstance().AddListener(this);
			IxviRo.GetInstance().ShowRewardedAd("Double coins");
		}
	}

	public void onAdRewardedClosed(bool shouldGiveReward)
	{
		IxviRo.GetInstance().RemoveListener(this);
		// A skipped ad or a second reward leaves the coins as they are.
		if (!shouldGiveReward || _coinsDoubled)
		{
			return;
		}
		_coinsDoubled = true;
		_doubleCoins.gameObject.SetActive(true);
		// Adds only the extra share: 30 run coins with a multiplier of 2 add 30, and with 3 they
		// add 60.
		MyStore.Instance.FindCoin().stock += Game.Instance.getCoinsCount() * (Game.Instance.getRewardMultiplerCoins - 1);
		MyStore.Instance.Save();
		Game.Instance.DoubleCoins();
		_doubleCoins.startCount();
	}

	public void onAdLoadClosed() {}
	public void onAdWinClosed() {}
	public void onAdExitClosed() {}
	public void onConsentResult(bool hasChanged, bool actualValue, bool restartApp) {}
}
