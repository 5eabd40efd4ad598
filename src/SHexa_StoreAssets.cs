/*
 * Supplies the Soomla store with its catalogue: no currencies, packs or categories, and five
 * lifetime goods sold through the platform market. Four goods unlock characters and one blocks
 * ads. The ID constants are shared with mSoomla_StoreManager, which buys by them and matches them
 * in its purchase handler.
 */
using UnityEngine;
using Soomla.Store;

public class SHexa_StoreAssets : IStoreAssets {

    /// <summary>
    /// These are const so they can serve as switch case labels in the purchase handler. Each one is
    /// both the store item ID and the market product ID passed to PurchaseWithMarket.
    /// </summary>
    public const string char1ID = "char_01_neon.com.belvaren";
    public const string char2ID = "char_02_flap.com.belvaren";
    public const string char3ID = "char_03_inkb.com.belvaren";
    public const string char4ID = "char_04_hexa.com.belvaren";
    public const string noAdsID = "block_ads.com.belvaren";


    /// <summary>
    /// Version number of this catalogue as reported to Soomla; it stays 0 here.
    /// </summary>
    public int GetVersion()
    {
        return 0;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] { };
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { };
    }

    public VirtualGood[] GetGoods()
    {
        // Only these five goods are registered, so an item ID not listed here cannot be bought
        // through this store.
        return new VirtualGood[] { UnlockChar01, UnlockChar02, UnlockChar03, UnlockChar04, BlockAds };
    }

    /// <summary>
    /// A lifetime good stays owned once bought and is not used up. Its market price of 0.5 is
    /// separate from the "0.50" payload strings sent when buying.
    /// </summary>
    public static VirtualGood UnlockChar01 = new LifetimeVG(
        char1ID,                                                              	                      // item id                   
        "neon tesseract unlock",                                            // item name                 
        "char_01_neon.com.belvaren",                                                          // item description          
        new PurchaseWithMarket(char1ID, 0.5)
    );

    public static VirtualGood UnlockChar02 = new LifetimeVG(
        char2ID,
        "flapster unlock",
        "char_02_flap.com.belvaren",
        new PurchaseWithMarket(char2ID, 0.5)
    );

    public static VirtualGood UnlockChar03 = new LifetimeVG(
        char3ID,
        "super ink boy unlock",
        "char_03_inkb.com.belvaren",
        new PurchaseWithMarket(char3ID, 0.5)
    );

    public static VirtualGood UnlockChar04 = new LifetimeVG(
        char4ID,
        "hexagon arrow unlock",
        "char_04_hexa.com.belvaren",
        new PurchaseWithMarket(char4ID, 0.5)
    );
    
    public static VirtualGood BlockAds = new LifetimeVG(
        noAdsID,
        "block every ad",
        "block_ads.com.belvaren",
        new PurchaseWithMarket(noAdsID, 0.5)
    );
}
