// A plain stand-in for the Soomla billing store. No market is reached: a purchase is never made, so
// BuyMarketItem answers unpaid. StoreEvents.OnItemPurchased is raised by nothing here; only a test's
// own call stands for a market's answer.
using System;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
        VirtualGood[] GetGoods();
    }

    public class VirtualCurrency
    {
    }

    public class VirtualCurrencyPack
    {
    }

    public class VirtualCategory
    {
    }

    public class PurchaseWithMarket
    {
        internal readonly string productId;

        public PurchaseWithMarket(string productId, double price) { this.productId = productId; }
    }

    public class PurchasableVirtualItem
    {
        public string ItemId { get; protected set; }
        internal PurchaseWithMarket purchaseType;
    }

    public class VirtualGood : PurchasableVirtualItem
    {
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string itemId, string name, string description, PurchaseWithMarket purchaseType)
        {
            ItemId = itemId;
            this.purchaseType = purchaseType;
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
    }

    public static class SoomlaStore
    {
        static IStoreAssets catalogue;

        public static void Initialize(IStoreAssets storeAssets)
        {
            catalogue = storeAssets;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        public static void StopIabServiceInBg() { }

        /// <summary>
        /// Asks the market for the product; the market answers unpaid and no purchase is raised.
        /// </summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            bool known = catalogue != null && catalogue.GetGoods().Any(g => g.purchaseType.productId == productId);
            Console.WriteLine("market: buy " + productId + " (" + payload + ")" + (known ? "" : ": not in the catalogue") + ": unpaid");
        }
    }
}
