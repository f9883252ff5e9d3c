/*
 * Shows the run's coin total. When startCount is called, it counts that total up to the total
 * times the reward multiplier, then refreshes GuiGameOver's texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GuiDoubleCoins : MonoBehaviour {
	[SerializeField]
	private Text text_coins = null;
	[SerializeField]
	private Animator animatorDoubleCoins = null;
	private int coinsOriginal;
	private int coinsDouble;
	
	private void Awake(){
		coinsOriginal = Game.Instance.getCoinsCount ();
	}

	private void Start(){
		if (Game.Instance.getCoinsCount ()>0) {
			coinsDouble = coinsOriginal * Game.Instance.getRewardMultiplerCoins;
			text_coins.text=coinsOriginal.ToString();
		} else {
			text_coins.text = Game.Instance.getCoinsCount().ToString();
		}
	}

	/// <summary>
	/// Counts from coinsOriginal to coinsDouble in 1 s, or in 2 s above 99 coins; with zero coins
	/// coinsDouble stays 0. The Animate state starts past 94%.
	/// </summary>
	private IEnumerator UpdateCoins(){
		float lerp=0;
		while (lerp < 1) {
			int coins=Mathf.RoundToInt(Mathf.Lerp(coinsOriginal,coinsDouble,lerp));
			text_coins.text = Configuration.GetPointLanguage(coins);
			if(coinsOriginal> 99){
				lerp = Mathf.Clamp01(lerp + Time.deltaTime * 0.5f);
			}else{
				lerp = Mathf.Clamp01(lerp + Time.deltaTime);
			}
			
			if(lerp>0.94f){animatorDoubleCoins.Play("Animate");}
			yield return new WaitForEndOfFrame();
		}
		text_coins.text = Configuration.GetPointLanguage(coinsDouble);
		FindObjectOfType<GuiGameOver> ().SetTexts ();
	}

	public void startCount(){
		StartCoroutine (UpdateCoins());
	}
		
}
