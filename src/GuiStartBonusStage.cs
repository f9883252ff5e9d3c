using UnityEngine;

/// <summary>
/// Script que controla el canvas del stage del momento previo al bonus stage.
/// </summary>
public class GuiStartBonusStage : MonoBehaviour
{
    [SerializeField]
    bool finished;
    /// <summary>
    /// segundos que se pondrá activo el stage, una vez terminado, se hará desaparecer. 
    /// </summary>
    [SerializeField]
    float secondsActive = 3f;
    
    private void Start()
    {
        if (Camera.main.GetComponent<CameraBonusStage>().isTutorial && finished == false)
        {
            Invoke("createTutorialBonusStage", secondsActive);            
        }
        else
        {
            Invoke("createGuiHud", secondsActive);
        }
        
    }
    /// <summary>
    /// Cancela la creación pendiente del tutorial del bonus stage.
    /// </summary>
    private void OnDestroy()
    {
        CancelInvoke("createTutorialBonusStage");
    }

    /// <summary>
    /// Coge el GuiHud desactivado de la escena, caso de que no exista instancia una.
    /// </summary>
    void createGuiHud()
    {
        GameObject guiHudClone = GameObject.Find("GuiHud(Clone)");
        if (!guiHudClone)
        {
            guiHudClone = Game.Instance.addGui("GuiHud");
           
        }

        guiHudClone.GetComponent<GuiHud>().showHud();
        Destroy(gameObject);
    }
    
    void createTutorialBonusStage()
    {
        createGuiHud();
        
        Game.Instance.addGui("GuiTutorialBonusStage");
    }
}
