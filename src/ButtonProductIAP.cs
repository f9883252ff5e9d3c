/*
 * Fills the labels of an in-app purchase button. Start first chooses a font for the current
 * language, then starts a coroutine. The coroutine shows a placeholder price and a quantity taken
 * from the server parameters, then waits for the store product's data and shows its localised
 * price.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlbeTix;
using AlbeTix.UnityServicesIAP;
using UnityEngine.Purchasing;
using Language;


public class ButtonProductIAP : MonoBehaviour {
	[SerializeField] private string _productId;
	[SerializeField] private UnityEngine.UI.Text _priceLabel;	
	[SerializeField] private UnityEngine.UI.Text _titleLabel;
    [SerializeField] private UnityEngine.UI.Text _quantityLabel;

    // Use this for initialization
    void Start () {
        UpdateFontByLanguage();
        StartCoroutine (UpdateProductDetailsAsync ());
	}

	private IEnumerator UpdateProductDetailsAsync(){
		// The "--" placeholder stays if no product is found for _productId.
		_priceLabel.text = "--";

        if (_quantityLabel != null)
        {
            // The "revivepack" quantity is passed as an attribute to its StringLanguageSettings
            // component. Other packs show the quantity times CoinsPackMultiplier divided by 100;
            // for example, 1000 with a multiplier of 150 shows 1500.
            if (_productId == "revivepack")
            {
                _quantityLabel.gameObject.GetComponent<Language.Components.StringLanguageSettings>().SetAttribute(ServerParameters.Instance.GetIAPPackQuantity(_productId));
            }
            else
                _quantityLabel.text = Configuration.GetPointLanguage(ServerParameters.Instance.GetIAPPackQuantity(_productId) * ServerParameters.Instance.CoinsPackMultiplier / 100);
        }
		UnityIAPProduct product = MyStore.Instance.FindProductIAP(_productId);
		if (product != null) {
			while(product.data == null) yield return new WaitForSeconds(1f);
            _priceLabel.text = product.data.localizedPriceString;
		}
	}
    private void UpdateFontByLanguage()
    {
        // Russian gets RussianFont and every other language gets NormalFont. _quantityLabel is
        // optional; the price and title labels must be assigned.
        if (LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {

            _priceLabel.font = Game.Instance.getPrefabsList().RussianFont;
            _titleLabel.font = Game.Instance.getPrefabsList().RussianFont;
            if (_quantityLabel != null) _quantityLabel.font = Game.Instance.getPrefabsList().RussianFont;
        }
        else
        {

            _priceLabel.font = Game.Instance.getPrefabsList().NormalFont;
            _titleLabel.font = Game.Instance.getPrefabsList().NormalFont;
            if (_quantityLabel != null) _quantityLabel.font = Game.Instance.getPrefabsList().NormalFont;
        }
    }
    
	
}
