using UnityEngine;

/// <summary>
/// Script del tutorial que aparece cuando activas el bonus stage.
/// </summary>
public class GuiTutorialBonusStage : MonoBehaviour
{
    /// <summary>
    /// estado actual.
    /// </summary>
    [SerializeField]
    eTutorialBonusState currentState;

    PlayerController playerController;
    Animator animator;

    [SerializeField]
    Language.Components.StringLanguageSettings textMod;

    private bool initTutorial;
    private bool changeStateScript;
    private ReadControls readControls;
    private GuiHud guiHud;

    void Awake()
    {
        playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        
        guiHud = GameObject.Find("GuiHud(Clone)").GetComponent<GuiHud>();
        readControls = guiHud.GetComponent<ReadControls>();
        readControls.enabled = false;
        Game.Instance.GameState = eGameState.tutorial;
        guiHud.activeTutorial();
    }

    // Update is called once per frame
    void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle") == false)
        {
            if (!changeStateScript)
            {
                changeStateScript = !changeStateScript;
                readControls.enabled = true;
            }
        }
        else
        {
            if (changeStateScript)
            {
                changeStateScript = !changeStateScript;
                readControls.enabled = false;
            } 
        }

        if (currentState == eTutorialBonusState.jump && cControls.up == true)
        {
            Time.timeScale = 1.1f;
            animator.SetBool("finishMove", true);
        }
        else if (currentState == eTutorialBonusState.turnLeft && cControls.left == true)
        {
            Time.timeScale = 1.1f;
            animator.SetBool("finishMove", true);
        }
        else if (currentState == eTutorialBonusState.turnRight && cControls.right == true)
        {
            Time.timeScale = 1.1f;
            animator.SetBool("finishMove", true);
        }
        else
        {
            cControls.Reset();
        }

    }

    /// <summary>
    /// Método que se llama cuando se cambia de estado.
    /// </summary>
    /// <param name="state">Nuevo estado del tutorial.</param>
    public void setState(eTutorialBonusState state)
    {
        
        if (!initTutorial)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
            

            
        }
        animator.SetBool("finishMove", false);


        switch (state)
        {
            case eTutorialBonusState.jump:

                textMod.SetIdString("tutorialup_text");
                animator.Play("MoveUp");
                break;

            case eTutorialBonusState.turnLeft:
                textMod.SetIdString("tutorialleft_text");
                animator.Play("MoveLeft");
               
                break;

            case eTutorialBonusState.turnRight:
                textMod.SetIdString("tutorialright_text");
                animator.Play("MoveRight");
               
                break;

            case eTutorialBonusState.finish:
                textMod.SetIdString("tutorialfinish_text");
                animator.Play("FinishTutorial");
              
                Destroy(gameObject,2f);
                guiHud.disableTutorial();
                Game.Instance.GameState = eGameState.play;
                PlayerPrefs.SetInt("tutoBonusC", 1);
                break;

        }

        currentState = state;
    }

    public void disableGui()
    {
        initTutorial = false;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
