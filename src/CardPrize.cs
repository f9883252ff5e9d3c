/*
 * At start, sets the main texture of the cards material to the China cards when the last bonus
 * stage was bonusChina, and to the downtown cards otherwise. Because the change is made on the
 * referenced material itself, every renderer that uses it shows the new cards.
 */
using UnityEngine;

public class CardPrize : MonoBehaviour 
{
    #region Editor Property
    [SerializeField]
    private Material cardsMaterial;

    [SerializeField]
    private Texture chinaCards;

    [SerializeField]
    private Texture downtownCards;
    #endregion

    // Use this for initialization
    void Start ()
    {
        if (Game.Instance.lastBonus == eTypeBonusStage.bonusChina)
        {
            cardsMaterial.SetTexture("_MainTex", chinaCards);
        }
        else
        {
            cardsMaterial.SetTexture("_MainTex", downtownCards);
        }
    }
}
