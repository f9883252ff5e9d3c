using UnityEngine;

/// <summary>
/// Script que controla la UI del tutorial.
/// </summary>
public class GuiTutorial : MonoBehaviour
{
    [SerializeField]
    private GameObject _flecha;

    [SerializeField]
    private Language.Components.StringLanguageSettings _tutorialText;

    [SerializeField]
    private AnimationClip _jump, _crouch, _turnleft, _turnright, _dobletap;

    eTutorialState _state;

    public eTutorialState State
    {
        get { return _state; }
        set { _state = value;}
    }

    /// <summary>
    /// Pasa al estado indicado.
    /// </summary>
    /// <param name="pState">Nuevo estado del tutorial.</param>
    public void NextState(eTutorialState pState)
    {
        PlayAnimation(pState);
    }

    /// <summary>
    /// Hace una animación con la dirección que tiene que escoger y su texto correspondiente.
    /// </summary>
    /// <param name="pState">Estado cuya animación se reproduce.</param>
    private void PlayAnimation(eTutorialState pState)
    {
        _state = pState;

        switch (pState)
        {
            case eTutorialState.jump:

                GetComponent<Animation>().Play(_jump.name);
                _tutorialText.SetIdString("tutorialup_text");
                break;
            case eTutorialState.crouch:

                GetComponent<Animation>().Play(_crouch.name);
                _tutorialText.SetIdString("tutorialdown_text");
                break;
            case eTutorialState.turnleft:

                GetComponent<Animation>().Play(_turnleft.name);
                _tutorialText.SetIdString("tutorialleft_text");
                break;
            case eTutorialState.turnright:

                GetComponent<Animation>().Play(_turnright.name);
                _tutorialText.SetIdString("tutorialright_text");
                break;
            case eTutorialState.dobletap:

                GetComponent<Animation>().Play(_dobletap.name);
                _flecha.SetActive(false);
                _tutorialText.SetIdString("tutorialtap");
                break;
            case eTutorialState.ready:

                GetComponent<Animation>().Play(_dobletap.name);
                _flecha.SetActive(false);
                _tutorialText.SetIdString("tutorialfinish_text");
                break;
            case eTutorialState.finish:
                
                Configuration.Instance.setTutorialFinished();
                Destroy(gameObject);
                Game.Instance.GameState = eGameState.play;
                break;
        }
    }
}
