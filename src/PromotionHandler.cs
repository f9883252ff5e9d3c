/*
 * Tracks which promoted boards and characters have not been shown yet. The inspector lists hold
 * the promotions. At Start, ids saved in PlayerPrefs move matching entries from the promoted lists
 * into the shown lists. BoardShowed and CharacterShowed make the same move at runtime and save it.
 * All queries read the promoted lists, so an item stops counting as on offer once it has been
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;
using AlbeTix;
using System;

public class PromotionHandler : MonoBehaviour
{
    #region variables

    
    [SerializeField] List<eBoardType> m_promotedBoards;
    /// <summary>
    /// Not serialized; created by the load methods at Start.
    /// </summary>
    List<eBoardType> m_showedBoards;

    [SerializeField] List<eCharacterType> m_promotedCharacters;
    List<eCharacterType> m_showedCharacters;

    #endregion

    #region init
    // Use this for initialization
    void Start()
    {
        #region Iniciar personajes
        loadCharacters();
        loadBoards();
        #endregion
    }
    public void saveBoards()
    {
        // The key is cleared before the new string is built.
        PlayerPrefs.SetString("OfferBoards",string.Empty);        
        string dataBoards = string.Empty;
        foreach (eBoardType board in m_showedBoards)
        {
            // Each id is written as its int followed by "/". For example, boards 3 and 7 give
            // "3/7/", which is trimmed to "3/7" below.
            dataBoards += (int)board + "/";
        }
        // Removes the trailing slash. Within this class, the method is called only right after an
        // entry is added, so the string holds at least one id.
        dataBoards = dataBoards.Substring(0, dataBoards.Length - 1);        
        PlayerPrefs.SetString("OfferBoards", dataBoards);
    }
    public void saveCharacters()
    {
        PlayerPrefs.SetString("OfferCharacters", string.Empty);
        string dataCharacters = string.Empty;
        foreach (eCharacterType character in m_showedCharacters)
        {
            dataCharacters += (int)character + "/";
        }
        dataCharacters = dataCharacters.Substring(0,dataCharacters.Length-1);
        PlayerPrefs.SetString("OfferCharacters",dataCharacters);
    }


    #endregion
    #region init
    private void loadCharacters()
    {
        if (m_showedCharacters == null)
        {
            m_showedCharacters = new List<eCharacterType>();
        }
        string saveData = PlayerPrefs.GetString("OfferCharacters");
        // A missing key gives an empty string, which splits to one empty element, so the check
        // skips parsing. "3/7" splits to "3" and "7".
        string[] splitSaveData = saveData.Split('/');
        if (splitSaveData[0] != string.Empty)
        {
            for (int i = 0; i < splitSaveData.Length; i++)
            {
                eCharacterType character = (eCharacterType)int.Parse(splitSaveData[i]);
                // Remove returns false for an id that is not in the promoted list, such as a
                // duplicate or an item no longer promoted. Such ids are not added, so the shown
                // list only holds items that were promoted.
                if (m_promotedCharacters.Remove(character))
                {
                    m_showedCharacters.Add(character);
                }
            }
        }
    }
    private void loadBoards()
    {        
        if (m_showedBoards== null)
        {
            m_showedBoards = new List<eBoardType>();
        }
        string saveData = PlayerPrefs.GetString("OfferBoards");
        string[] splitSaveData = saveData.Split('/');
        if (splitSaveData[0] != string.Empty)
        {
            for (int i = 0; i < splitSaveData.Length; i++)
            {                
                eBoardType board = (eBoardType)int.Parse(splitSaveData[i]);
                // Same rule as for characters: only ids still in the promoted list move to the
                // shown list.
                if (m_promotedBoards.Remove(board))
                {                    
                    m_showedBoards.Add(board);
                }
            }
        }
    }
    #endregion

    #region Methods
    public void BoardShowed(eBoardType board)
    {
        // Only the first showing moves and saves the board; later calls do nothing.
        if (m_promotedBoards.Remove(board))
        {
            m_showedBoards.Add(board);
            saveBoards();
        }
    }
    public void CharacterShowed(eCharacterType character)
    {
        if (m_promotedCharacters.Remove(character))
        {
            m_showedCharacters.Add(character);
            saveCharacters();
        }
    }
    /// <summary>
    /// True while the board is still promoted, meaning it has not been shown yet.
    /// </summary>
    public bool isShowBoard(eBoardType board)
    {
        foreach (eBoardType showBoard in m_promotedBoards)
        {
            if (showBoard == board)
            {
                return true;
            }
        }
        return false;

    }
    public bool isShowCharacter(eCharacterType character)
    {
        foreach (eCharacterType showCharacter in m_promotedCharacters)
        {
            if (showCharacter == character)
            {
                return true;
            }
        }
        return false;
    }

    public bool existsOfferBoard()
    {
        return m_promotedBoards.Count > 0 ? true : false;
    }

    public bool existsOfferCharacter()
    {
        return m_promotedCharacters.Count > 0 ? true : false;
    }

    /// <summary>
    /// Call existsOfferCharacter first; on an empty list the indexer throws.
    /// </summary>
    public eCharacterType firstCharacterPromotion()
    {
        return m_promotedCharacters[0];
    }
    #endregion
}
