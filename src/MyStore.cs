/*
 * Keeps the player's coins, special coins and every product in one instance that survives scene
 * loads. Awake builds the catalog with default stock, and Load then fills each item from storage,
 * so the defaults only matter for items never saved. Coin purchases go through BuyProduct.
 * Real-money purchases go through the Unity IAP calls, with their contents given by GiveIAP. Other
 * code such as MissionManager adds stock with Give. Give and useProduct change memory only; Save
 * writes every item through StoragePlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AlbeTix.Store;
using AlbeTix.UnityServicesIAP;

/// <summary>
/// Tienda del juego: monedas y productos (consumibles, tablas, personajes, skins, mejoras y packs IAP), guardados en PlayerPrefs.
/// </summary>
public class MyStore : MonoBehaviour
{
    /// <summary>
    /// Upgrade level is stored as the upgrade product's stock, so levels run from 0 up to this cap.
    /// </summary>
    public const int MaxUpgradeLevel = 5;

    private static MyStore s_instance = null;

    private StoragePlayerPrefs m_storage;
    private Currency m_coin;
    private Currency m_specialCoin;
    private List<Product> m_products;
    private bool m_iapDetailsLoaded;

    public static MyStore Instance { get { return s_instance; } }

    private void Awake()
    {
        // The first instance becomes the singleton; any later copy destroys itself, so only one
        // catalog exists.
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            // The storage component and the catalog must both exist before Load runs.
            m_storage = gameObject.AddComponent<StoragePlayerPrefs>();
            CreateProducts();
            Load();
            LoadIAPDetails();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Only the live instance clears the reference, so destroying a duplicate leaves it set.
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    private void CreateProducts()
    {
        m_coin = new Currency("coins", 0, "coins");
        m_specialCoin = new Currency("specialcoins", 0, "specialcoins");
        m_products = new List<Product>();
        // Each product id is also its storage key in Load and Save, so renaming one loses its
        // saved stock.
        foreach (string id in new string[] { "keys", "boards", "revives", "initialscoremultiplier" })
        {
            m_products.Add(new Product(id, null, id, id, 1));
        }
        foreach (ePowerUpType type in new ePowerUpType[] { ePowerUpType.shoes, ePowerUpType.magnet, ePowerUpType.jetpack, ePowerUpType.board, ePowerUpType.scoremultiplier })
        {
            // Upgrade ids are "upgrade" plus the enum name, the same string
            // FindProductPowerUpUpgrade builds.
            ProductPowerUpUpgrade upgrade = new ProductPowerUpUpgrade("upgrade" + type, null, "upgrade" + type, "upgrade" + type, 1);
            upgrade.PowerUpType = type;
            m_products.Add(upgrade);
        }
        // Board products cover enum values 0 to 29 with the enum name as id; isBuyAllBoard walks
        // the same range.
        for (int i = 0; i < 30; i++)
        {
            ProductBoard board = new ProductBoard(((eBoardType)i).ToString(), null, ((eBoardType)i).ToString(), string.Empty, 1);
            board.BoardType = (eBoardType)i;
            m_products.Add(board);
        }
        // Characters start at value 1. Each gets skin products for skin values 1 and 2, with the
        // id character name, underscore, skin name, which FindProductCharacterSkin rebuilds.
        for (int i = 1; i < 15; i++)
        {
            ProductCharacter character = new ProductCharacter(((eCharacterType)i).ToString(), null, ((eCharacterType)i).ToString(), string.Empty, 1);
            character.CharacterType = (eCharacterType)i;
            m_products.Add(character);
            for (int j = 1; j < 3; j++)
            {
                string skinId = (eCharacterType)i + "_" + (eSkinType)j;
                ProductCharacterSkin skin = new ProductCharacterSkin(skinId, null, skinId, string.Empty, 1);
                skin.CharacterType = (eCharacterType)i;
                skin.SkinType = (eSkinType)j;
                m_products.Add(skin);
            }
        }
        // Every eIAP value becomes a product whose id is its enum name; LoadIAPDetails sends the
        // same names to the IAP service.
        foreach (eIAP iap in Enum.GetValues(typeof(eIAP)))
        {
            string id = iap.ToString();
            IAPIdProvider iapIds = new IAPIdProvider(id, id, id, id, id, id);
            if (iap == eIAP.starterpack1 || iap == eIAP.starterpack2)
            {
                // Contenido del pack (valores de escena): monedas, tablas para usar, tablas y personaje.
                StarterPackProduct pack = new StarterPackProduct(id, iapIds, "text_title_" + id, "text_Descrip_" + id, 1);
                // The second pack holds more: 15000 coins against 5000, 10 boards to use against
                // 3, two boards unlocked against one, and a character, where the first pack's 0
                // means none in GiveIAP.
                bool superPack = iap == eIAP.starterpack2;
                pack.coins = superPack ? 15000 : 5000;
                pack.quantityBoards = superPack ? 10 : 3;
                pack.boards = superPack ? new eBoardType[] { eBoardType.board2, eBoardType.board3 } : new eBoardType[] { eBoardType.board1 };
                pack.numberCharacter = superPack ? (int)eCharacterType.character2 : 0;
                m_products.Add(pack);
            }
            else
            {
                m_products.Add(new UnityIAPProduct(id, iapIds, id, id, 1));
            }
        }
        // What the player has from the start: the first board and the first character.
        FindProductBoard(eBoardType.board0).stock = 1;
        FindProductCharacter(eCharacterType.character1).stock = 1;
    }

    private void Load()
    {
        // Each item's default state is serialized and passed with its id, and the returned string
        // is deserialized back into the same object.
        m_coin.Deserialize(m_storage.GetCurrency(m_coin.id, m_coin.Serialize()));
        m_specialCoin.Deserialize(m_storage.GetCurrency(m_specialCoin.id, m_specialCoin.Serialize()));
        foreach (Product product in m_products)
        {
            product.Deserialize(m_storage.GetProduct(product.id, product.Serialize()));
        }
    }

    public void Save()
    {
        // Writes every currency and product, not just changed ones, then commits the storage once.
        m_storage.SetCurrency(m_coin.id, m_coin.Serialize());
        m_storage.SetCurrency(m_specialCoin.id, m_specialCoin.Serialize());
        foreach (Product product in m_products)
        {
            m_storage.SetProduct(product.id, product.Serialize());
        }
        m_storage.Save();
    }

    // Back to what a new player has (after PlayerPrefs.DeleteAll).
    public void ResetStore()
    {
        // New objects replace the catalog, so stock returns to the defaults and is saved over the
        // stored values.
        CreateProducts();
        Save();
    }

    public Currency FindCoin()
    {
        return m_coin;
    }

    public Currency FindSpecialCoin()
    {
        return m_specialCoin;
    }

    public Product FindProduct(string id)
    {
        // Linear search by id; returns null when no product matches.
        return m_products.Find(p => p.id == id);
    }

    public Product FindRevives()
    {
        return FindProduct("revives");
    }

    public UnityIAPProduct FindProductIAP(string id)
    {
        return FindProduct(id) as UnityIAPProduct;
    }

    public ProductBoard FindProductBoard(eBoardType type)
    {
        // These direct casts throw if the id belongs to another product type, while the IAP and
        // skin lookups use as and give null.
        return (ProductBoard)FindProduct(type.ToString());
    }

    public ProductCharacter FindProductCharacter(eCharacterType type)
    {
        return (ProductCharacter)FindProduct(type.ToString());
    }

    public ProductCharacterSkin FindProductCharacterSkin(eCharacterType type, eSkinType skin)
    {
        return FindProduct(type + "_" + skin) as ProductCharacterSkin;
    }

    public ProductPowerUpUpgrade FindProductPowerUpUpgrade(ePowerUpType type)
    {
        return (ProductPowerUpUpgrade)FindProduct("upgrade" + type);
    }

    public int getProductCount(string id)
    {
        // Stock is a float; the cast drops any fraction.
        return (int)FindProduct(id).stock;
    }

    public void Give(Currency currency, float quantity)
    {
        // Changes memory only; callers such as MissionManager and BuyProduct save afterwards.
        currency.stock += quantity;
    }

    public void Give(Product product, float quantity)
    {
        product.stock += quantity;
    }

    public void useProduct(string id)
    {
        // Callers check getProductCount before calling, as PlayerController does for boards.
        FindProduct(id).stock -= 1;
    }

    public void GiveFacebookCharacter()
    {
        // Sets ownership to exactly one rather than adding, so a repeat call gives nothing more,
        // and saves at once.
        FindProductCharacter(eCharacterType.character5).stock = 1;
        Save();
    }

    public bool isBuyAllBoard()
    {
        for (int i = 0; i < 30; i++)
        {
            // Stops at the first board with no stock; the result is true only when every value
            // from 0 to 29 is owned.
            if (FindProductBoard((eBoardType)i).stock == 0)
                return false;
        }
        return true;
    }

    public bool isBuyAllCharacter()
    {
        for (int i = 1; i < 15; i++)
        {
            if (FindProductCharacter((eCharacterType)i).stock == 0)
                return false;
        }
        return true;
    }

    public bool IsRemoveAdsUnlocked()
    {
        // Ownership is the product's stock, which GiveIAP and restoreTransactions raise above
        // zero.
        return FindProduct(eIAP.removeads.ToString()).stock > 0;
    }

    // Compra con monedas: cobra el precio y da las unidades del producto.
    public void BuyProduct(string id, float price, Action<TransactionVirtual, bool> callback)
    {
        Product product = FindProduct(id);
        // Equal coins are enough: 1000 coins buy a 1000 price item and leave 0, while 999 fail and
        // change nothing.
        bool success = m_coin.stock >= price;
        if (success)
        {
            m_coin.stock -= price;
            // product.quantity is 1 for every product made in CreateProducts, so an upgrade bought
            // here rises one level.
            Give(product, product.quantity);
            Save();
        }
        if (callback != null)
        {
            // The callback gets the transaction on failure too; the bool tells the two cases
            // apart.
            callback(new TransactionVirtual(product, price), success);
        }
    }

    // Sube un nivel la mejora al precio de su nivel actual; en el nivel máximo no se vende.
    public void BuyPowerUpUpgrade(ePowerUpType type, Action<TransactionVirtual, bool> callback)
    {
        ProductPowerUpUpgrade upgrade = FindProductPowerUpUpgrade(type);
        int level = (int)upgrade.stock;
        // At the cap the method returns without calling the callback.
        if (level >= MaxUpgradeLevel)
        {
            return;
        }
        int price;
        // The price comes from the current level: a magnet at level 2 costs
        // GetMagnetUpgradePrice(2), and a successful purchase leaves its stock at 3. Board and any
        // other type use the board table.
        switch (type)
        {
            case ePowerUpType.jetpack: price = ServerParameters.Instance.GetJetpackUpgradePrice(level); break;
            case ePowerUpType.magnet: price = ServerParameters.Instance.GetMagnetUpgradePrice(level); break;
            case ePowerUpType.shoes: price = ServerParameters.Instance.GetShoesUpgradePrice(level); break;
            case ePowerUpType.scoremultiplier: price = ServerParameters.Instance.GetScoreMultiplierUpgradePrice(level); break;
            default: price = ServerParameters.Instance.GetBoardUpgradePrice(level); break;
        }
        BuyProduct(upgrade.id, price, callback);
    }

    // Pide al servicio de Unity IAP los detalles (precios) de los productos IAP.
    public void LoadIAPDetails()
    {
        List<string> ids = new List<string>();
        foreach (eIAP iap in Enum.GetValues(typeof(eIAP)))
        {
            ids.Add(iap.ToString());
        }
        // OnIAPDetailsLoaded runs when the service answers; until then
        // IAPDetailsLoadedSuccessfully returns false.
        UnityEngine.Purchasing.UnityPurchasing.Initialize(ids, OnIAPDetailsLoaded);
    }

    private void OnIAPDetailsLoaded(UnityEngine.Purchasing.Product[] products)
    {
        foreach (UnityEngine.Purchasing.Product product in products)
        {
            // Products missing from the catalog are skipped; matched ones keep the service
            // metadata in data.
            UnityIAPProduct iapProduct = FindProductIAP(product.definition.id);
            if (iapProduct != null)
            {
                iapProduct.data = product.metadata;
            }
        }
        m_iapDetailsLoaded = true;
    }

    public bool IAPDetailsLoadedSuccessfully()
    {
        return m_iapDetailsLoaded;
    }

    public void BuyCoinsPack(int pack, Action<UnityIAPTransaction, bool> callback)
    {
        // The pack number is appended to the id, so pack 2 buys coinspack2.
        BuyIAP("coinspack" + pack, callback);
    }

    public void BuyRevivePack(Action<UnityIAPTransaction, bool> callback)
    {
        BuyIAP(eIAP.revivepack.ToString(), callback);
    }

    public void BuyStarterPack(string id, Action<UnityIAPTransaction, bool> callback)
    {
        BuyIAP(id, callback);
    }

    public void BuyRemoveAds(Action<UnityIAPTransaction, bool> callback)
    {
        BuyIAP(eIAP.removeads.ToString(), callback);
    }

    // Compra con dinero real: solo si la tienda la cobra se da el contenido del pack.
    private void BuyIAP(string id, Action<UnityIAPTransaction, bool> callback)
    {
        // The product is found before the purchase starts, and the callback is invoked without a
        // null check, so callers must pass one.
        UnityIAPProduct product = FindProductIAP(id);
        UnityEngine.Purchasing.UnityPurchasing.InitiatePurchase(id, paid =>
        {
            // Contents are given and saved only for a paid purchase; the callback runs either way.
            if (paid)
            {
                GiveIAP(product);
                Save();
            }
            callback(new UnityIAPTransaction(product), paid);
        });
    }

    private void GiveIAP(UnityIAPProduct product)
    {
        // The product itself gains stock first, which is how ownership of items such as removeads
        // is recorded.
        Give(product, product.quantity);
        if (product.id == eIAP.revivepack.ToString())
        {
            Give(FindRevives(), ServerParameters.Instance.GetIAPPackQuantity(product.id));
        }
        else if (product.id.StartsWith("coinspack"))
        {
            // Coins are the server quantity scaled by CoinsPackMultiplier as a percentage: 1000
            // with a multiplier of 150 gives 1500.
            Give(m_coin, ServerParameters.Instance.GetIAPPackQuantity(product.id) * ServerParameters.Instance.CoinsPackMultiplier / 100);
        }
        StarterPackProduct starterPack = product as StarterPackProduct;
        if (starterPack != null)
        {
            Give(m_coin, starterPack.coins);
            Give(FindProduct("boards"), starterPack.quantityBoards);
            if (starterPack.boards != null)
            {
                foreach (eBoardType board in starterPack.boards)
                {
                    // Boards and the character are set to one rather than added, so one already
                    // owned gains nothing.
                    FindProductBoard(board).stock = 1;
                }
            }
            if (starterPack.numberCharacter > 0)
            {
                FindProductCharacter((eCharacterType)starterPack.numberCharacter).stock = 1;
            }
        }
    }

    // Las compras que la tienda tiene registradas vuelven a darse por compradas (sin repetir su contenido).
    public void restoreTransactions(Action<Product, float> callback)
    {
        UnityEngine.Purchasing.UnityPurchasing.RestoreTransactions(id =>
        {
            Product product = FindProduct(id);
            // Only products with zero stock are set to one, so restoring never stacks stock or
            // gives pack contents; the callback still reports every restored id with its current
            // stock.
            if (product.stock == 0)
            {
                product.stock = 1;
                Save();
            }
            callback(product, product.stock);
        });
    }
}
