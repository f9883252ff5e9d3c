using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script que controla el gui de la tienda. Solo tiene un campo que es el texto de las monedas de la tienda (aquel que aparece debajo del texto del título de la tienda).
/// </summary>
public class GuiStore : MonoBehaviour
{
    [SerializeField]
    protected Text text_coins;

    /// <summary>
    /// Actualiza el texto en este caso para modificar el número de monedas.
    /// </summary>
    public virtual void UpdateCoins()
    {
        text_coins.text = Configuration.GetPointLanguage((int)MyStore.Instance.FindCoin().stock);
    }
}
