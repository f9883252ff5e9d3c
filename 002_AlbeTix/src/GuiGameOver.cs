using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fin de partida: puntuacion, monedas de la partida, mejor puntuacion y monedas totales.
/// </summary>
public class GuiGameOver : MonoBehaviour
{
	[SerializeField]
	private Text _textScore;
	[SerializeField]
	private Text _textCoins;
	[SerializeField]
	private Text _textBestScore;
	[SerializeField]
	private Text _textTotalCoins;

	void Start()
	{
		SetTexts();
		showIconPoll();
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
		_textScore.text = points(Game.Instance.getScore());
		_textCoins.text = points(Game.Instance.getCoinsCount());
		_textBestScore.text = points(Configuration.Instance.getBestScore());
		_textTotalCoins.text = points((int)MyStore.Instance.FindCoin().stock);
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

	private static string points(int value)
	{
		return value > 0 ? Configuration.GetPointLanguage(value) : "0";
	}
}
