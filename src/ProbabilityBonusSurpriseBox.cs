/*
 * Picks a surprise box reward by walking cumulative probability bands over the items array. At
 * Awake, each item marked autoIncrementProbability gains 0.005 per stored miss count, and the
 * total gain is taken evenly from the other items. After each draw, getItemRandom clears the count
 * of the drawn item and raises the count of every other auto item.
 */
using System;
using UnityEngine;

public class ProbabilityBonusSurpriseBox : MonoBehaviour {

	[System.Serializable]
	public class ProbabilityItemBonus{
		[SerializeField] public string id;
		[SerializeField] public eBonusSurpriseType typeSurpriseBonus;
		[SerializeField] public float probablityReal;
		[SerializeField] public bool autoIncrementProbability;
	}

	[SerializeField] private ProbabilityItemBonus[] items;
	public ProbabilityItemBonus[] Items{
		get{ return items; }
	}

	// Use this for initialization
	void Awake() {
		recalculeProbability ();
	}
	
	public eBonusSurpriseType getItemRandom() {
		float rng = UnityEngine.Random.Range (0.0f, 1.0f);
		float prob = 0.0f;
		// Item i's band runs from the sum of earlier probabilities up to the sum that includes i.
		// For example, with 0.5, 0.3, 0.2 and rng 0.6, band 0 [0, 0.5) misses and band 1 [0.5,
		// 0.8) hits.
		float maxProb = Items [0].probablityReal; // primero;
		eBonusSurpriseType itemResult = eBonusSurpriseType.coinPack1;
		bool isFind =false;

		for(int i = 0; i < Items.Length; ++i){
			if (!isFind && rng >= prob && rng < maxProb) {
				if (PlayerPrefs.GetInt ("modPro" + items [i].id, 0) > 0) {
					PlayerPrefs.SetInt ("modPro" + items [i].id, 0);
				}
				itemResult = items [i].typeSurpriseBonus;
				isFind = true;
			} else {
				if (items [i].autoIncrementProbability) {
					// This branch also runs for items after the hit, so every auto item that was
					// not drawn gets another miss counted.
					PlayerPrefs.SetInt ("modPro" + items [i].id, PlayerPrefs.GetInt ("modPro" + items [i].id, 0) + 1);
				}
				prob = maxProb;
				if (i + 1 < Items.Length) {
					maxProb += items [i + 1].probablityReal;
				} else {
					maxProb = 1.0f;
				}
			}
		}
		// If every board or character is already bought, a coin pack is given instead.
		if (itemResult == eBonusSurpriseType.board) {
			if (MyStore.Instance != null &&  MyStore.Instance.isBuyAllBoard ()) {
				itemResult = eBonusSurpriseType.coinPack2;
			}
		} else if(itemResult == eBonusSurpriseType.character){
			if (MyStore.Instance != null &&  MyStore.Instance.isBuyAllCharacter ()) {
				itemResult = eBonusSurpriseType.coinPack3;
			}
		}
		return itemResult;
	}

	private void recalculeProbability(){
		float ajuste = 0.0f;
		int itemsPro = 0;
		foreach(ProbabilityItemBonus item in items){
			if(item.autoIncrementProbability){
				int numautoProbability = PlayerPrefs.GetInt ("modPro" + item.id, 0);
				// For example, 4 stored misses add 0.02 to this item.
				float autoProbability = numautoProbability * 0.005f;
				item.probablityReal += autoProbability;
				ajuste += autoProbability;
			}else{
				itemsPro++;
			}
		}
		if(ajuste > 0){
			// For example, a total gain of 0.02 spread over 4 other items takes 0.005 from each,
			// which keeps the sum of probabilities unchanged.
			float restar = ajuste / (float)itemsPro;
			foreach(ProbabilityItemBonus item in items){
				if(!item.autoIncrementProbability){
					item.probablityReal -= restar;
					itemsPro++;
				}
			}
		}
	}
}
