using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup de monedas gratis (tras ver el vídeo): da las monedas y muestra la cantidad.
/// </summary>
public class GuiFreeCoins : MonoBehaviour
{
	[SerializeField] private Text rewardQuantity;

	/// <summary>
	/// Setting this grants and saves the coins, so assign it once per reward.
	/// </summary>
	public int RewardCoinsQuantity
	{
		set
		{
			MyStore.Instance.Give(MyStore.Instance.FindCoin(), value);
			MyStore.Instance.Save();
			rewardQuantity.text = Configuration.GetPointLanguage(value);

			GuiStore store = FindObjectOfType<GuiStore>();
			if (store != null)
			{
				store.UpdateCoins();
			}
		}
	}
}
