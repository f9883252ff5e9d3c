/*
 * At Start, puts the sprite configured for the current language into this object's UI Image. The
 * first matching entry wins, and the sprite is left unchanged when no entry matches.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

public class ChangeSpriteForLanguage : MonoBehaviour
{
    [System.Serializable]
    class SpriteLanguage
    {
        [SerializeField]
        public Language.SystemLanguage language;
        [SerializeField]
        public Sprite sprite;
    }

    [SerializeField]
    private SpriteLanguage[] spritesForLanguage;

    void Start()
    {
        for (int i = 0; i < spritesForLanguage.Length; i++)
        {
            if (spritesForLanguage[i].language == LanguageSettings.currentLanguage)
            {
                GetComponent<Image>().sprite = spritesForLanguage[i].sprite;
                break;
            }
        }
    }
}
