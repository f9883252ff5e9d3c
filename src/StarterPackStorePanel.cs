/*
 * Shows a store product's localized price in a label, using a font chosen for the current
 * language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Language;

public class StarterPackStorePanel : MonoBehaviour {
    [SerializeField]
    private string _productId;
    [SerializeField]
    private UnityEngine.UI.Text _priceLabel;


    private void Awake()
    {
        UpdateFontByLanguage();

        StartCoroutine(UpdateProductDetailsAsync());
    }

    IEnumerator UpdateProductDetailsAsync()
    {
        _priceLabel.text = "--";
        // The label stays "--" if no product is found. Otherwise the coroutine polls once per
        // second until product.data exists, then writes the price.
        var product = (AlbeTix.UnityServicesIAP.UnityIAPProduct)MyStore.Instance.FindProduct(_productId);
        Debug.Log("_" + (product != null ? product.data : null) + "_");

        if (product != null)
        {

            while(product.data == null)
            {
                yield return new WaitForSeconds(1);
            }
            
            _priceLabel.text = product.data.localizedPriceString;
        }
    }

    private void UpdateFontByLanguage()
    {
        if (LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {
            _priceLabel.font = Game.Instance.getPrefabsList().RussianFont;
        }
        else
        {
            _priceLabel.font = Game.Instance.getPrefabsList().NormalFont;
        }
    }
}
