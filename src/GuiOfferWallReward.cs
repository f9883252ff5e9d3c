/*
 * On start, adds the pending TapJoyController reward to the coin stock, saves, shows the amount
 * and clears the reward; Close destroys this panel.
 */
using UnityEngine.UI;
using UnityEngine;

public class GuiOfferWallReward : MonoBehaviour {
	
	[SerializeField]private Text rewardQuantity;
	
	void Start(){
		int reward =  TapJoyController.Instance.Reward;
		MyStore.Instance.FindCoin().stock += reward;
		MyStore.Instance.Save(); 
		
		rewardQuantity.text = Configuration.GetPointLanguage(reward);
		
		TapJoyController.Instance.ResetReward();
	}
	
	public void Close(){
		Destroy(gameObject);
	}
	
}
