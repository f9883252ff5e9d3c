/*
 * A run HUD that copies the Game singleton's values into UI texts every frame. Score, coins and
 * board stock are cached in the _last fields and redrawn only when they change. Timers and the
 * multiplier are rewritten every frame. Once the run beats the best score loaded at Start, the
 * best-score label follows the current score, and an animation plus two star bursts play once.
 * Fonts are chosen once at Start according to the current language.
 */
using System;
using AlbeTix.Store;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class LabelsHud : MonoBehaviour
{


    [SerializeField]
    private Text _labelDistance;
    [SerializeField]
    private Text _labelCoinsCount;
    [SerializeField]
    private Text _labelBoards;
    [SerializeField]
    private Text _labelMultiplier;
    [SerializeField]
    private Text _labelMagnetTimer;
    [SerializeField]
    private Text _labelBoardTimer;
    [SerializeField]
    private Text _labelMultiplierTimer;
    [SerializeField]
    private Text _labelShoesTimer;
    [SerializeField]
    private Text _labelBestScore;
    [SerializeField]
    private GameObject prefab;
    Game _game;
    int _bestScore;
    string languaje;
    /// <summary>
    /// Looked up once in Start. Update reads its stock every frame.
    /// </summary>
    Product _boardProduct;


    /// <summary>
    /// These caches start at 0, matching the "0" texts set in Start, so a label changes only when
    /// its value first differs from 0.
    /// </summary>
    int _lastUpdatedScore;
    int _lastUpdatedCoins;
    int _lastBoardStock;

    /// <summary>
    /// Keeps the animation and the stars to one showing per HUD lifetime.
    /// </summary>
    bool starsShowed = false;


    void Start()
    {

        languaje = GetLanguage();

        SetFontToTexts();

        _game = Game.Instance;

        _bestScore = Configuration.Instance.getBestScore();
        // With no best score yet (0 or less), the label's parent is hidden.
        if (_bestScore <= 0)
        {
            _labelBestScore.text = string.Empty;
            _labelBestScore.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _labelBestScore.text = Configuration.GetPointLanguage(_bestScore);
        }

        _boardProduct = MyStore.Instance.FindProduct("boards");

        _labelDistance.text = ("0");
        _labelCoinsCount.text = ("0");
        _labelBoards.text = ("0");
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        if (_game.getScore() != _lastUpdatedScore)
        {
            _lastUpdatedScore = _game.getScore();
            // Positive values are formatted by GetPointLanguage. Zero and negative values both
            // show "0".
            if (_lastUpdatedScore > 0)
            {
                _labelDistance.text = (Configuration.GetPointLanguage(_lastUpdatedScore));
            }
            else
            {
                _labelDistance.text = ("0");
            }
        }

        if (_game.getCoinsCount() != _lastUpdatedCoins)
        {
            _lastUpdatedCoins = _game.getCoinsCount();
            if (_lastUpdatedCoins > 0)
            {
                _labelCoinsCount.text = Configuration.GetPointLanguage(_lastUpdatedCoins);
            }
            else
            {
                _labelCoinsCount.text = "0";
            }
        }

        // "n0" gives group separators and no decimals, so 1234 shows as 1,234 under an English
        // culture.
        _labelMagnetTimer.text = _game.getMagnetTimer().ToString("n0");
        _labelBoardTimer.text = _game.getBoardTimer().ToString("n0");
        _labelMultiplierTimer.text = _game.getScoreMultiplierTimer().ToString("n0");
        _labelShoesTimer.text = _game.getShoesTimer().ToString("n0");

        Debug.Log("4");
        // Stock is cast to int before the comparison, so a stock of 3.0 caches and shows as 3.
        if ((int)_boardProduct.stock != _lastBoardStock)
        {
            _lastBoardStock = (int)_boardProduct.stock;
            if (_lastBoardStock > 0)
            {
                _labelBoards.text = (Configuration.GetPointLanguage(_lastBoardStock));
            }
            else
            {
                _labelBoards.text = ("0");
            }
        }
        Debug.Log("5");
        // A multiplier of 3 shows as "x3".
        _labelMultiplier.text = "x" + _game.getInGameScoreMultiplier().ToString();

        // _bestScore is never refreshed after Start. Once the score passes it, the label shows the
        // current score every frame.
        if (_bestScore < _game.getScore())
        {
            _labelBestScore.text = Configuration.GetPointLanguage(_game.getScore());
            if (!starsShowed)
            {
                _labelDistance.gameObject.transform.parent.gameObject.GetComponent<Animation>().Play("BestScore");
                Stars();
                // Gives a second star burst 0.3 seconds after the first. Invoke looks the method
                // up by its name, so renaming Stars breaks this call.
                Invoke("Stars", .3f);
                starsShowed = true;
            }
        }


        Debug.Log("6");




    }

    void Stars()
    {
        // The integer overload excludes its maximum, so the angle is a whole number of degrees
        // from 0 to 358.
        float angle = UnityEngine.Random.Range(0, 359);
        // The star spawns 0.7 units left and 0.2 units below the distance label.
        Instantiate(prefab, _labelDistance.transform.position - Vector3.right * 0.7f - Vector3.up * 0.2f, Quaternion.Euler(0, 0, angle));
    }

    void SetFontToTexts()
    {
        // Both branches set the same nine labels: RussianFont for Russian, NormalFont for any
        // other language.
        if (LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {
            _labelDistance.font = Game.Instance.getPrefabsList().RussianFont;
            _labelCoinsCount.font = Game.Instance.getPrefabsList().RussianFont;
            _labelBoards.font = Game.Instance.getPrefabsList().RussianFont;
            _labelMultiplier.font = Game.Instance.getPrefabsList().RussianFont;
            _labelMagnetTimer.font = Game.Instance.getPrefabsList().RussianFont;
            _labelBoardTimer.font = Game.Instance.getPrefabsList().RussianFont;
            _labelMultiplierTimer.font = Game.Instance.getPrefabsList().RussianFont;
            _labelShoesTimer.font = Game.Instance.getPrefabsList().RussianFont;
            _labelBestScore.font = Game.Instance.getPrefabsList().RussianFont;

        }
        else
        {
            _labelDistance.font = Game.Instance.getPrefabsList().NormalFont;
            _labelCoinsCount.font = Game.Instance.getPrefabsList().NormalFont;
            _labelBoards.font = Game.Instance.getPrefabsList().NormalFont;
            _labelMultiplier.font = Game.Instance.getPrefabsList().NormalFont;
            _labelBoardTimer.font = Game.Instance.getPrefabsList().NormalFont;
            _labelMultiplierTimer.font = Game.Instance.getPrefabsList().NormalFont;
            _labelShoesTimer.font = Game.Instance.getPrefabsList().NormalFont;
            _labelBestScore.font = Game.Instance.getPrefabsList().NormalFont;
            _labelMagnetTimer.font = Game.Instance.getPrefabsList().NormalFont;
        }

    }

    string GetLanguage()
    {
        string languageCode;
        // Languages not listed fall back to "en".
        if (LanguageSettings.currentLanguage == Language.SystemLanguage.Spanish)
        {
            languageCode = "es";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.English)
        {
            languageCode = "en";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {
            languageCode = "ru";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.Portuguese)
        {
            languageCode = "pt";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.German)
        {
            languageCode = "de";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.Italian)
        {
            languageCode = "it";
        }
        else if (LanguageSettings.currentLanguage == Language.SystemLanguage.French)
        {
            languageCode = "fr";
        }
        else
        {
            languageCode = "en";
        }

        return languageCode;
    }
}
