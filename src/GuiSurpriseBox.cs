using UnityEngine;

/// <summary>
/// Script del Gui del cofre sorpresa. Muestra en el cofre los iconos que corresponden al último bonus stage.
/// </summary>
public class GuiSurpriseBox : MonoBehaviour
{
    /// <summary>
    /// GameObject del icono que aparece en la cara superior del cofre (si el último bonus stage fue China).
    /// </summary>
    [SerializeField] private GameObject chinaDown;
    /// <summary>
    /// GameObject del icono que aparece en la cara frontal del cofre
    /// </summary>
    [SerializeField] private GameObject chinaUp;
    /// <summary>
    /// GameObject del icono que aparece en la cara superior del cofre (si el último bonus stage no fue China).
    /// </summary>
    [SerializeField] private GameObject downtownDown;
    /// <summary>
    /// GameObject del icono que aparece en la cara frontal del cofre
    /// </summary>
    [SerializeField] private GameObject downtownUp;
    /// <summary>
    /// Transform de la cara superior del cofre
    /// </summary>
    [SerializeField] private Transform cofreDown;
    /// <summary>
    /// Transform de la cara frontal del cofre
    /// </summary>
    [SerializeField] private Transform cofreUp;


    /// <summary>
    /// Activa los iconos dependiendo del último bonus stage.
    /// Se situan en el punto que corresponde al transform (cofreDown / cofreUp)
    /// </summary>
    private void Awake()
    {


        // Any last bonus other than China, including none, shows the downtown icons instead.
        if (Game.Instance.lastBonus == eTypeBonusStage.bonusChina)
        {
            chinaDown.SetActive(true);
            // Setting transform.parent keeps the icon's world position, and from then on it moves
            // with the chest face.
            chinaDown.transform.parent = cofreDown;

            chinaUp.SetActive(true);
            chinaUp.transform.parent = cofreUp;

            // The other pair is switched off, so only one set of icons shows even if both were
            // left active in the scene.
            downtownDown.SetActive(false);
            downtownUp.SetActive(false);
        }
        else
        {
            chinaDown.SetActive(false);
            chinaUp.SetActive(false);

            downtownDown.SetActive(true);
            downtownDown.transform.parent = cofreDown;

            downtownUp.SetActive(true);
            downtownUp.transform.parent = cofreUp;
        }
    }
    
    
}
