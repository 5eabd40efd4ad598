/*
 * Hooks store purchase events and offers a static buy call for each catalogue good. A completed
 * purchase is matched by item ID to one of the five objs entries, and that entry is marked
 * unlocked. Character goods store a PlayerPrefs flag keyed by the entry's object name. The
 * ad-block good sets AdsBlocked, which StoreInitializer and playerBasicBehaviour read.
 */
using UnityEngine;
using Soomla.Store;


public class mSoomla_StoreManager : MonoBehaviour {

    public CharacterMenu_Selection[] objs;
    // Use this for initialization
    void Start () {
        // Handlers are added in Start and are not removed here.
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreIntitialized;
    }

    public void onSoomlaStoreIntitialized()
    {
    }

    public static void BuyChar1()
    {
        // The second argument is the payload, which comes back to onItemPurchased; the charged
        // price comes from the market product.
        SoomlaStore.BuyMarketItem(SHexa_StoreAssets.char1ID, "0.50");
    }
    public static void BuyChar2()
    {
        SoomlaStore.BuyMarketItem(SHexa_StoreAssets.char2ID, "0.50");
    }
    public static void BuyChar3()
    {
        SoomlaStore.BuyMarketItem(SHexa_StoreAssets.char3ID, "0.50");
    }
    public static void BuyChar4()
    {
        SoomlaStore.BuyMarketItem(SHexa_StoreAssets.char4ID, "0.50");
    }
    public static void BuyNoAbs()
    {
        SoomlaStore.BuyMarketItem(SHexa_StoreAssets.noAdsID, "0.50");
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        switch (pvi.ItemId)
        {
            case SHexa_StoreAssets.char1ID:
                // The key is the game object's name, so renaming that object loses the stored
                // unlock.
                PlayerPrefs.SetInt(objs[0].name, 1);
                objs[0].unlocked = true;
                break;
            case SHexa_StoreAssets.char2ID:
                PlayerPrefs.SetInt(objs[1].name, 1);
                objs[1].unlocked = true;
                break;
            case SHexa_StoreAssets.char3ID:
                PlayerPrefs.SetInt(objs[2].name, 1);
                objs[2].unlocked = true;
                break;
            case SHexa_StoreAssets.char4ID:
                PlayerPrefs.SetInt(objs[3].name, 1);
                objs[3].unlocked = true;
                break;
            case SHexa_StoreAssets.noAdsID:
                PlayerPrefs.SetInt("AdsBlocked", 1);
                // objs needs at least five entries in the order of the cases; a shorter array
                // throws when that good is bought.
                objs[4].unlocked = true;
                break;
            default:
                Debug.LogError(">>>>>>><<<<<<<"); break;
        }
    }

}
