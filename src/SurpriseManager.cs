/*
 * Picks and grants random surprise rewards and daily login gifts. CalcSurprise rolls a surprise
 * type, and giveSurprise adds the amount held by a SurpriseController to coins or boards in
 * MyStore. getDailyGift chooses a gift by day, either from DailyRewardTimeSet or from an id from
 * "dia1" to "dia5". Its random helpers fall back to a surprise when nothing is left to give.
 * giveDailyGift applies the gift. Both give methods record analytics and save the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseManager
{
    #region Public Methods
    public eSurpriseType CalcSurprise()
    {
        eSurpriseType surprise = eSurpriseType.coins1;
        // The int overload of Random.Range excludes its maximum, so rend runs from 0 to 98, which
        // is 99 values.
        int rend = UnityEngine.Random.Range(0, 99);

        // Worked odds out of 99: coins1 and boards1 get 30 each, and coins3 and boards3 get 5
        // each. coins2 covers 60–69, 90–92 and 96–97, which is 15. boards2 covers 70–79, 93–95 and
        // 98, which is 14.
        if ( rend < 30 )
        {
            surprise = eSurpriseType.coins1;
        }
        else if ( rend < 60 )
        {
            surprise = eSurpriseType.boards1;
        }
        else if ( rend < 70 )
        {
            surprise = eSurpriseType.coins2;
        }
        else if ( rend < 80 )
        {
            surprise = eSurpriseType.boards2;
        }
        else if ( rend < 85 )
        {
            surprise = eSurpriseType.coins3;
        }
        else if ( rend < 90 )
        {
            surprise = eSurpriseType.boards3;
        }
        else if ( rend < 93 )
        {
            surprise = eSurpriseType.coins2;
        }
        else if ( rend < 96 )
        {
            surprise = eSurpriseType.boards2;
        }
        else if ( rend < 98 )
        {
            surprise = eSurpriseType.coins2;
        }
        else
        {
            surprise = eSurpriseType.boards2;
        }

        return surprise;
    }

    public void giveSurprise(SurpriseController pSurprise)
    {
        // Every coins type (1 to 5) adds Cantidad to the coin product, and every boards type adds
        // it to "boards". Any other type grants nothing, but the store is still saved.
        switch(pSurprise.SurpriseType)
        {
            case eSurpriseType.coins1:
                MyStore.Instance.Give ( MyStore.Instance.FindCoin(), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("coins", pSurprise.Cantidad);
                break;
            case eSurpriseType.coins2:
                MyStore.Instance.Give ( MyStore.Instance.FindCoin(), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("coins", pSurprise.Cantidad);
                break;
            case eSurpriseType.coins3:
                MyStore.Instance.Give ( MyStore.Instance.FindCoin(), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("coins", pSurprise.Cantidad);
                break;
            case eSurpriseType.coins4:
                MyStore.Instance.Give ( MyStore.Instance.FindCoin(), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("coins", pSurprise.Cantidad);
                break;
            case eSurpriseType.coins5:
                MyStore.Instance.Give ( MyStore.Instance.FindCoin(), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("coins", pSurprise.Cantidad);
                break;
            case eSurpriseType.boards1:
                MyStore.Instance.Give ( MyStore.Instance.FindProduct("boards"), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("boards", pSurprise.Cantidad);
                break;
            case eSurpriseType.boards2:
                MyStore.Instance.Give ( MyStore.Instance.FindProduct("boards"), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("boards", pSurprise.Cantidad);
                break;
            case eSurpriseType.boards3:
                MyStore.Instance.Give ( MyStore.Instance.FindProduct("boards"), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("boards", pSurprise.Cantidad);
                break;
            case eSurpriseType.boards4:
                MyStore.Instance.Give ( MyStore.Instance.FindProduct("boards"), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("boards", pSurprise.Cantidad);
                break;
            case eSurpriseType.boards5:
                MyStore.Instance.Give ( MyStore.Instance.FindProduct("boards"), (float)pSurprise.Cantidad );
                JPAnalyticsController.Instance.ItemWin("boards", pSurprise.Cantidad);
                break;

        }
        MyStore.Instance.Save();
    }

    public int getDayNumber()
    {
        return DailyRewardTimeSet.Instance.DayReward;
    }

    public sDailyGift getDailyGift()
    {
        sDailyGift gift = new sDailyGift();
        #region DayController
        // Day 1 gives 1500 coins and day 2 gives 5 boards. Day 3 gives a random surprise. Day 4
        // gives an unowned board, or a surprise if every board is owned. Day 5 gives a character
        // or skin. Any other day returns a default sDailyGift.
        switch (DailyRewardTimeSet.Instance.DayReward)
        {
            case 1:
                gift.Gift = eDailyGift.coin;
                gift.Quantity = 1500;
                break;
            case 2:
                gift.Gift = eDailyGift.consumableBoard;
                gift.Quantity = 5;
                break;
            case 3:
                gift = CalcDailyGiftSurprise();
                break;
            case 4:
                gift.Gift = eDailyGift.board;
                gift.Board = CalcDailyGiftBoard();
                if (gift.Board != eBoardType.max)
                {
                    gift.Quantity = 1;
                }
                else
                {
                    gift = CalcDailyGiftSurprise();
                }
                break;
            case 5:
                gift = CalcDailyGiftCharacter();
                break;

        }
        return gift;
        #endregion

          
    }

    public sDailyGift getDailyGift(string id)
    {
        sDailyGift gift = new sDailyGift();
        #region DayController
        // Same table as the day-number overload, keyed by "dia1" to "dia5". Any other id returns a
        // default sDailyGift.
        switch (id)
        {
            case "dia1":
                gift.Gift = eDailyGift.coin;
                gift.Quantity = 1500;
                break;
            case "dia2":
                gift.Gift = eDailyGift.consumableBoard;
                gift.Quantity = 5;
                break;
            case "dia3":
                gift = CalcDailyGiftSurprise();
                break;
            case "dia4":
                gift.Gift = eDailyGift.board;
                gift.Board = CalcDailyGiftBoard();
                if (gift.Board != eBoardType.max)
                {
                    gift.Quantity = 1;
                }
                else
                {
                    gift = CalcDailyGiftSurprise();
                }
                break;
            case "dia5":
                gift = CalcDailyGiftCharacter();
                break;

        }
        return gift;
        #endregion


    }
    private sDailyGift CalcDailyGiftSurprise()
    {
        sDailyGift gift = new sDailyGift();
        gift.Gift = eDailyGift.surprise;
        // Picks 0 to 3 with equal odds, 1 in 4 each: 50000 coins, 10 boards, 5 boards or 5000
        // coins. Gift marks the result as a surprise, and Surprise holds the reward kind.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                gift.Surprise = eDailyGift.coin;
                gift.Quantity = 50000;
                break;

            case 1:
                gift.Surprise = eDailyGift.consumableBoard;
                gift.Quantity = 10;
                break;

            case 2:
                gift.Surprise = eDailyGift.consumableBoard;
                gift.Quantity = 5;
                break;
            case 3:
                gift.Surprise = eDailyGift.coin;
                gift.Quantity = 5000;
                break;
        }

        return gift;
    }

    private eBoardType CalcDailyGiftBoard()
    {
        List<eBoardType> candidates = new List<eBoardType>();
        ProductBoard product;

        // Checks board types 0 to 29, and each one with stock 0 becomes a candidate.
        // eBoardType.max is returned to mean that no board is left.
        for (int i = 0; i < 30; i++)
        {
            product = MyStore.Instance.FindProductBoard((eBoardType)(i));
            if (product.stock == 0)
            {
                candidates.Add(product.BoardType);
            }
        }
        if (candidates.Count > 0)
        {
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
        else
        {
            return eBoardType.max;
        }
    }

    private sDailyGift CalcDailyGiftCharacter()
    {
        List<sGiftCharacter> candidates = new List<sGiftCharacter>();
        ProductCharacter product;
        ProductCharacterSkin productSkin;
        // Checks characters 1 to 14, skipping 0. An unowned character is a candidate itself. For
        // an owned character, skins 1 and 2 that exist and have stock 0 become candidates; skin0
        // is not checked.
        for (int i = 1; i < 15; i++)
        {
            product = MyStore.Instance.FindProductCharacter((eCharacterType)(i));
            if (product.stock == 0)
            {
                candidates.Add(new sGiftCharacter((eCharacterType)(i), eSkinType.skin0, false));
            }
            else
            {
                for (int j = 1; j < 3; j++)
                {
                    productSkin = MyStore.Instance.FindProductCharacterSkin((eCharacterType)(i), (eSkinType)(j));
                    if (productSkin != null)
                    {
                        if (productSkin.stock == 0)
                        {
                            candidates.Add(new sGiftCharacter((eCharacterType)(i), (eSkinType)(j), true));
                        }
                    }
                }
            }
        }
        sDailyGift gift;
        if (candidates.Count > 0)
        {
            gift = new sDailyGift();
            // Each candidate has equal odds; for example, with 3 candidates each one has a 1 in 3
            // chance.
            sGiftCharacter candidate = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            gift.Character = candidate.character;
            // characterBuyed is false for whole-character candidates and true for skin candidates,
            // so it decides between a character gift and a skin gift.
            if (!candidate.characterBuyed)
            {
                gift.Gift = eDailyGift.character;
            }
            else
            {
                gift.Gift = eDailyGift.skin;
                gift.Skin = candidate.skin;

            }
        }
        else
        {
            gift = CalcDailyGiftSurprise();
        }
        return gift;
    }

    public void giveDailyGift(sDailyGift gift)
    {
        switch (gift.Gift)
        {
            case eDailyGift.coin:
                // Coins and boards are added straight to the product's stock rather than through
                // MyStore.Give.
                MyStore.Instance.FindCoin().stock += gift.Quantity;
                JPAnalyticsController.Instance.ItemWin("coins", gift.Quantity);
                break;
            case eDailyGift.consumableBoard:
                MyStore.Instance.FindProduct("boards").stock += gift.Quantity;
                JPAnalyticsController.Instance.ItemWin("boards", gift.Quantity);
                break;
            case eDailyGift.surprise:
                // For a surprise, Surprise selects coins or boards. Any other kind adds nothing.
                if (gift.Surprise == eDailyGift.coin)
                {
                    MyStore.Instance.FindCoin().stock += gift.Quantity;
                    JPAnalyticsController.Instance.ItemWin("coins", gift.Quantity);
                    break;
                }
                else if ( gift.Surprise == eDailyGift.consumableBoard)
                {
                    MyStore.Instance.FindProduct("boards").stock += gift.Quantity;
                    JPAnalyticsController.Instance.ItemWin("boards", gift.Quantity);
                    break;
                }
                break;
            case eDailyGift.board:
                // Unlocks are written by setting stock to 1 rather than adding to it.
                MyStore.Instance.FindProductBoard(gift.Board).stock = 1;
                JPAnalyticsController.Instance.ItemWin(gift.Board.ToString(), 1);
                break;
            case eDailyGift.character:
                MyStore.Instance.FindProductCharacter(gift.Character).stock = 1;
                JPAnalyticsController.Instance.ItemWin(gift.Character.ToString(), 1);
                break;
            case eDailyGift.skin:
                MyStore.Instance.FindProductCharacterSkin(gift.Character, gift.Skin).stock = 1;
                // The analytics item is the character name and the skin name joined by "_".
                JPAnalyticsController.Instance.ItemWin(gift.Character.ToString() + "_" + gift.Skin.ToString(), 1);
                break;
        }
        MyStore.Instance.Save();
    }
    /// <summary>
    /// One character-gift candidate. For a skin candidate, skin holds the skin to give.
    /// </summary>
    private struct sGiftCharacter
    {
        public bool characterBuyed;
        public eCharacterType character;
        public eSkinType skin;

        public sGiftCharacter(eCharacterType pCharacter, eSkinType pSkin, bool pCharacterBuyed)
        {
            character = pCharacter;
            skin = pSkin;
            characterBuyed = pCharacterBuyed;
        }
    }
    #endregion
}
