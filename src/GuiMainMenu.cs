using UnityEngine;
using UnityEngine.UI;
using AlbeTix.CrossPromotion;

/// <summary>
/// Menu principal: monedas y mejor puntuacion; sus botones llaman a Game (setInitGame, setStore...).
/// </summary>
public class GuiMainMenu : MonoBehaviour
{
	[SerializeField]
	private Text _textCoins;
	[SerializeField]
	private Text _textBestScore;

	void Start()
	{
		SetTexts();
		initAdBubbles();
	}

	public void SetTexts()
	{
		// The stock is cast to int, which drops any fraction.
		_textCoins.text = Configuration.GetPointLanguage((int)MyStore.Instance.FindCoin().stock);
		_textBestScore.text = Configuration.GetPointLanguage(Configuration.Instance.getBestScore());
	}

	// Muestra la promocion cruzada del menu.
	public void initAdBubbles()
	{
		// Without a CrossPromotionManager the menu shows no promotion.
		if (CrossPromotionManager.Instance != null)
		{
			CrossPromotionManager.Instance.InstantiateAd();
		}
	}
}
