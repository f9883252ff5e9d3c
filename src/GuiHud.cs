/*
 * Drives the in-game heads-up display: it fades the HUD in, shows or hides the pause button around
 * the tutorial, and turns the Escape key into a pause. It also keeps four power-up icons in four
 * screen slots. Every frame, Update first frees the slots of power-ups whose timers in Game have
 * run out. It then places icons for newly active timers into the first free slot, and finally sets
 * each badge's sprite to green, orange or red by how much of the timer is left. The slot array and
 * the icons' positions are the shared state that ties these steps together.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiHud : MonoBehaviour
{
    /// <summary>
    /// Reads or writes the tutorial flag directly; unlike activeTutorial and disableTutorial,
    /// setting it does not show or hide the pause button.
    /// </summary>
    public bool OnTutorial
    {
        get { return onTutorial; }
        set { onTutorial = value; }
    }

    private bool onTutorial = false;

    [SerializeField]
    private GameObject btn_pause;

    // Booleanos que están a true si el PWP correspodiente está activado
    private bool[] PWPSActive = new bool[4]; // Magnet, Multiplier, Board, Shoes
    /// <summary>
    /// Filled in Awake from the four serialized slot objects in order, so a lower index is the slot
    /// that ActivatePWPIndicator fills first.
    /// </summary>
    private GameObject[] PWPPositions = new GameObject[4]; // GameObjects con las posiciones donde los iconos pueden ser ubicados. < 4 elementos
    [SerializeField]
    private GameObject _positionPWPActive1;
    [SerializeField]
    private GameObject _positionPWPActive2;
    [SerializeField]
    private GameObject _positionPWPActive3;
    [SerializeField]
    private GameObject _positionPWPActive4;
    [SerializeField]
    private GameObject _PWPMagnet;
    [SerializeField]
    private GameObject _PWPMultiplier;
    [SerializeField]
    private GameObject _PWPBoard;
    [SerializeField]
    private GameObject _PWPShoes;

    [SerializeField]
    private Image _RenderCocardaPWPMagnet;
    [SerializeField]
    private Image _RenderCocardaPWPMultiplier;
    [SerializeField]
    private Image _RenderCocardaPWPBoard;
    [SerializeField]
    private Image _RenderCocardaPWPShoes;
    [SerializeField]
    private Sprite _SpriteCocardaGreen;
    [SerializeField]
    private Sprite _SpriteCocardaOrange;
    [SerializeField]
    private Sprite _SpriteCocardaRed;

    [SerializeField]
    private Image[] sprToFade;
    [SerializeField]
    private Text[] txtToFade;

    /// <summary>
    /// Fade progress used as the lerp factor; it grows by deltaTime/5 per frame, so the fade stops
    /// after about five seconds of frames.
    /// </summary>
    private float accumTime = 0;
    private bool ExitGameCall = false;

    /// <summary>
    /// Unity calls this after Awake and again on every re-enable, so the Show trigger fires each
    /// time; it needs an Animator on the same GameObject.
    /// </summary>
    void OnEnable()
    {
        showHud();
    }

    // Use this for initialization
    void Awake()
    {
        // While the tutorial is unfinished, the pause button starts hidden; Update brings it back
        // once the game reaches the play state.
        if(Configuration.Instance.getTutorialFinished() == false)
        {
            onTutorial = true;
            btn_pause.SetActive(false);
        }
        // Starts every listed image and text at zero alpha so FadeHUDAtStartGame can fade them in
        // from invisible.
        SetTransparent_Images_Texts();

        PWPPositions[0] = _positionPWPActive1;
        PWPPositions[1] = _positionPWPActive2;
        PWPPositions[2] = _positionPWPActive3;
        PWPPositions[3] = _positionPWPActive4;
    }

	public void showHud(){
        GetComponent<Animator>().SetTrigger("Show");
	}
	public void hideHud(){
        GetComponent<Animator>().SetTrigger("Hide");
	}

    void OnDestroy()
    {
        if (ExitGameCall == false) 
        {
            ExitGameCall = true;
        }
    }

    /// <summary>
    /// Keeps each element's RGB and zeroes only its alpha.
    /// </summary>
    private void SetTransparent_Images_Texts()
    {
        for (int i = 0; i < sprToFade.Length; i++)
        {
            sprToFade[i].color = new Color(sprToFade[i].color.r, sprToFade[i].color.g, sprToFade[i].color.b, 0);
        }
        for (int i = 0; i < txtToFade.Length; i++)
        {
            txtToFade[i].color = new Color(txtToFade[i].color.r, txtToFade[i].color.g, txtToFade[i].color.b, 0);
        }

    }
    /// <summary>
    /// Each call lerps the current color toward the target with t = accumTime, so the start point
    /// moves every frame and colors converge faster than a linear fade. Images head to opaque
    /// white, which changes their RGB too, while texts keep their RGB and only raise alpha to 1. At
    /// 60 fps accumTime rises by about 0.0033 per frame and reaches 1 after roughly 300 frames,
    /// after which nothing changes.
    /// </summary>
    private void FadeHUDAtStartGame()
    {
        if (accumTime < 1)
        {
            for (int i = 0; i < sprToFade.Length; i++)
            {
                sprToFade[i].color = Color.Lerp(sprToFade[i].color, Color.white, accumTime);
            }
            for (int i = 0; i < txtToFade.Length; i++)
            {
                txtToFade[i].color = Color.Lerp(txtToFade[i].color, new Color(txtToFade[i].color.r, txtToFade[i].color.g, txtToFade[i].color.b, 1), accumTime);
            }
            accumTime += Time.deltaTime / 5;
        }
    } 

    // Update is called once per frame
    void Update()
    {
        // Ends tutorial mode here once the game state turns to play, showing the pause button
        // again.
        if (onTutorial && btn_pause.activeSelf == false && Game.Instance.GameState == eGameState.play)
        {
            onTutorial = false;
            btn_pause.SetActive(true);
        }
        // Order matters: freeing slots before activation lets a slot released this frame be reused
        // at once, and the color check runs last so it can replace the green badge set on
        // activation.
        FadeHUDAtStartGame();
        leerTouch();
        CheckDeactivePWPIndicators();
        CheckActivePWPIndicators();
        CheckColorCocarda();
    }

    //Para leer botones (back)
    private void leerTouch()
    {
        // Escape pauses the game, except while Game is in the tutorial state.
        if (Input.GetKeyUp(KeyCode.Escape) && Game.Instance.GameState != eGameState.tutorial)
        {
            setPause();
        }
    }

 

    private void back()
    {
        setPause();
    }

    /// <summary>
    /// Passes the pause to Game, then destroys this HUD's GameObject; Unity carries out the destroy
    /// at the end of the frame.
    /// </summary>
    public void setPause()
    {
        if(ExitGameCall == false)
        {
            ExitGameCall = true;
        }
        Game.Instance.setPause();
        Destroy(gameObject);
	}

    /******** PWP Indicator ********/
    private void CheckDeactivePWPIndicators()
    {
        // Each check below only acts on an icon that is visible and whose timer in Game has
        // reached zero or less.
        CheckBoard();
        CheckMagnet();
        CheckMultiplier();
        CheckShoes();
    }

    /// <summary>
    /// Hides the icon, then finds its slot by comparing its position with each slot's position.
    /// Unity's Vector3 equality is approximate, so tiny float drift still matches. The icon goes
    /// back to the origin and the slot is freed; if no position matches, no slot is freed.
    /// </summary>
    private void CheckMultiplier()
    {
        if (_PWPMultiplier.activeSelf == true && Game.Instance.getScoreMultiplierTimer() <= 0)
        {
            _PWPMultiplier.SetActive(false);
            for (int i = 0; i < PWPPositions.Length; i++)
            {
                if (_PWPMultiplier.transform.position == PWPPositions[i].transform.position)
                {
                    _PWPMultiplier.transform.position = new Vector3(0, 0, 0);
                    PWPSActive[i] = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same steps as CheckMultiplier, for the shoes icon and timer.
    /// </summary>
    private void CheckShoes()
    {
        if (_PWPShoes.activeSelf == true && Game.Instance.getShoesTimer() <= 0)
        {
            _PWPShoes.SetActive(false);
            for (int i = 0; i < PWPPositions.Length; i++)
            {
                if (_PWPShoes.transform.position == PWPPositions[i].transform.position)
                {
                    _PWPShoes.transform.position = new Vector3(0, 0, 0);
                    PWPSActive[i] = false;
                    break;
                }
            }
        }
    }

    private void CheckMagnet()
    {
        if (_PWPMagnet.activeSelf == true && Game.Instance.getMagnetTimer() <= 0)
        {
            _PWPMagnet.SetActive(false);
            for (int i = 0; i < PWPPositions.Length; i++)
            {
                if (_PWPMagnet.transform.position == PWPPositions[i].transform.position)
                {
                    _PWPMagnet.transform.position = new Vector3(0, 0, 0);
                    PWPSActive[i] = false;
                    break;
                }
            }
        }
    }

    private void CheckBoard()
    {
        if (_PWPBoard.activeSelf == true && Game.Instance.getBoardTimer() <= 0)
        {
            _PWPBoard.SetActive(false);
            for (int i = 0; i < PWPPositions.Length; i++)
            {
                if (_PWPBoard.transform.position == PWPPositions[i].transform.position)
                {
                    _PWPBoard.transform.position = new Vector3(0, 0, 0);
                    PWPSActive[i] = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Call order decides slots: if the magnet and board timers start in the same frame with all
    /// slots free, the magnet gets slot 0 and the board slot 1.
    /// </summary>
    private void CheckActivePWPIndicators()
    {
        if (Game.Instance.getMagnetTimer() > 0 && _PWPMagnet.activeSelf == false)
        {
            ActivatePWPIndicator(ePowerUpType.magnet);
        }
        if (Game.Instance.getShoesTimer() > 0 && _PWPShoes.activeSelf == false)
        {
            ActivatePWPIndicator(ePowerUpType.shoes);
        }
        if (Game.Instance.getScoreMultiplierTimer() > 0 && _PWPMultiplier.activeSelf == false)
        {
            ActivatePWPIndicator(ePowerUpType.scoremultiplier);
        }
        if (Game.Instance.getBoardTimer() > 0 && _PWPBoard.activeSelf == false)
        {
            ActivatePWPIndicator(ePowerUpType.board);
        }
    }

    /// <summary>
    /// Places the chosen icon at the lowest free slot, gives it a green badge, shows it and marks
    /// the slot taken. If all four slots are taken, nothing happens and the next frame's check
    /// tries again. Each branch repeats the caller's activeSelf test, so calling this directly
    /// cannot place one icon twice.
    /// </summary>
    private void ActivatePWPIndicator(ePowerUpType type)
    {
        if (type == ePowerUpType.board)
        {
            if (_PWPBoard.activeSelf == false)
            {
                for (int i = 0; i < PWPSActive.Length; i++)
                {
                    if (PWPSActive[i] == false)
                    {
                        _PWPBoard.transform.position = PWPPositions[i].transform.position;
                        _RenderCocardaPWPBoard.sprite = _SpriteCocardaGreen;
                        _PWPBoard.SetActive(true);
                        PWPSActive[i] = true;
                        break;
                    }
                }
            }
        }
        else if (type == ePowerUpType.magnet)
        {
            if (_PWPMagnet.activeSelf == false)
            {
                for (int i = 0; i < PWPSActive.Length; i++)
                {
                    if (PWPSActive[i] == false)
                    {
                        _PWPMagnet.transform.position = PWPPositions[i].transform.position;
                        _RenderCocardaPWPMagnet.sprite = _SpriteCocardaGreen;
                        _PWPMagnet.SetActive(true);
                        PWPSActive[i] = true;
                        break;
                    }
                }
            }
        }
        else if (type == ePowerUpType.scoremultiplier)
        {
            if (_PWPMultiplier.activeSelf == false)
            {
                for (int i = 0; i < PWPSActive.Length; i++)
                {
                    if (PWPSActive[i] == false)
                    {
                        _PWPMultiplier.transform.position = PWPPositions[i].transform.position;
                        _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaGreen;
                        _PWPMultiplier.SetActive(true);
                        PWPSActive[i] = true;
                        break;
                    }
                }
            }
        }
        else if (type == ePowerUpType.shoes)
        {
            if (_PWPShoes.activeSelf == false)
            {
                for (int i = 0; i < PWPSActive.Length; i++)
                {
                    if (PWPSActive[i] == false)
                    {
                        _PWPShoes.transform.position = PWPPositions[i].transform.position;
                        _RenderCocardaPWPShoes.sprite = _SpriteCocardaGreen;
                        _PWPShoes.SetActive(true);
                        PWPSActive[i] = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits each running timer's upgraded maximum into thirds: above two thirds the badge is
    /// green, at two thirds or less orange, at one third or less red.
    /// </summary>
    private void CheckColorCocarda()
    {
        if (Game.Instance.getMagnetTimer() > 0)
        {
            // The cast truncates: a maximum of 10 gives 3, so orange starts at 6 or less and red
            // at 3 or less.
            int UpgradeMaxTimer = (int)(Game.Instance.UpgradedMaxMagnetTimer / 3);
            if(Game.Instance.getMagnetTimer() <= UpgradeMaxTimer + UpgradeMaxTimer)
            {
                // Orange must come first, because red is only set in the else-if on a later frame.
                // A green badge whose timer is already 2 turns orange this frame and red the next.
                // Once a badge is red it stays red until the timer climbs back above two thirds
                // and the else branch resets it to green.
                if(_RenderCocardaPWPMagnet.sprite != _SpriteCocardaOrange && _RenderCocardaPWPMagnet.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPMagnet.sprite = _SpriteCocardaOrange;
                }
                else if(Game.Instance.getMagnetTimer() <= UpgradeMaxTimer && _RenderCocardaPWPMagnet.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPMagnet.sprite = _SpriteCocardaRed;
                }
            }
            else
            {
                _RenderCocardaPWPMagnet.sprite = _SpriteCocardaGreen;
            }
        }
        // Same thirds rule for the shoes timer, using UpgradedMaxShoesTimer.
        if (Game.Instance.getShoesTimer() > 0)
        {
            int UpgradeMaxTimer = (int)(Game.Instance.UpgradedMaxShoesTimer / 3);
            if (Game.Instance.getShoesTimer() <= UpgradeMaxTimer + UpgradeMaxTimer)
            {
                if (_RenderCocardaPWPShoes.sprite != _SpriteCocardaOrange && _RenderCocardaPWPShoes.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPShoes.sprite = _SpriteCocardaOrange;
                }
                else if (Game.Instance.getShoesTimer() <= UpgradeMaxTimer && _RenderCocardaPWPShoes.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPShoes.sprite = _SpriteCocardaRed;
                }
            }
            else
            {
                _RenderCocardaPWPShoes.sprite = _SpriteCocardaGreen;
            }
        }
        // Same thirds rule for the score multiplier timer.
        if (Game.Instance.getScoreMultiplierTimer() > 0)
        {
            int UpgradeMaxTimer = (int)(Game.Instance.UpgradedMaxScoreMultiplierTimer / 3);
            if (Game.Instance.getScoreMultiplierTimer() <= UpgradeMaxTimer + UpgradeMaxTimer)
            {
                if (_RenderCocardaPWPMultiplier.sprite != _SpriteCocardaOrange && _RenderCocardaPWPMultiplier.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaOrange;
                }
                else if (Game.Instance.getScoreMultiplierTimer() <= UpgradeMaxTimer && _RenderCocardaPWPMultiplier.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaRed;
                }
            }
            else
            {
                _RenderCocardaPWPMultiplier.sprite = _SpriteCocardaGreen;
            }
        }
        // Same thirds rule for the board timer.
        if (Game.Instance.getBoardTimer() > 0)
        {
            int UpgradeMaxTimer = (int)(Game.Instance.UpgradedMaxBoardTimer / 3);
            if (Game.Instance.getBoardTimer() <= UpgradeMaxTimer + UpgradeMaxTimer)
            {
                if (_RenderCocardaPWPBoard.sprite != _SpriteCocardaOrange && _RenderCocardaPWPBoard.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPBoard.sprite = _SpriteCocardaOrange;
                }
                else if (Game.Instance.getBoardTimer() <= UpgradeMaxTimer && _RenderCocardaPWPBoard.sprite != _SpriteCocardaRed)
                {
                    _RenderCocardaPWPBoard.sprite = _SpriteCocardaRed;
                }
            }
            else
            {
                _RenderCocardaPWPBoard.sprite = _SpriteCocardaGreen;
            }
        }
    }

    /// <summary>
    /// Enters tutorial mode and hides the pause button; Update shows it again once the game state
    /// turns to play.
    /// </summary>
    public void activeTutorial()
    {
        onTutorial = true;
        btn_pause.SetActive(false);
    }

    /// <summary>
    /// Leaves tutorial mode and shows the pause button at once, without waiting for the play state.
    /// </summary>
    public void disableTutorial()
    {
        onTutorial = false;
        btn_pause.SetActive(true);
    }
}
