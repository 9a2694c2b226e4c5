// Stand-in for the Soomla Store SDK (not on this machine): SoomlaStore, StoreInfo, StoreInventory,
// StoreEvents. Balances are real and kept in PlayerPrefs; the market answers every purchase unpaid
// unless a test sets SoomlaStore.MarketAnswersPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    // Soomla's own storage; here it is PlayerPrefs (which writes through, as the SDK's database does).
    public static class KeyValueStorage
    {
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt("soomla." + key, 0);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt("soomla." + key, value);
        }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualGood[] GetGoods();
        VirtualCategory[] GetCategories();
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("Virtual item not found: " + itemId)
        {
        }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId)
        {
        }
    }

    public static class SoomlaStore
    {
        // Tests only: true makes the market answer paid. The game never sets it; false by default.
        public static bool MarketAnswersPaid;

        public static bool Initialize(IStoreAssets storeAssets)
        {
            var items = new List<VirtualItem>(storeAssets.GetCurrencies());
            items.AddRange(storeAssets.GetCurrencyPacks());
            items.AddRange(storeAssets.GetGoods());
            StoreInfo.items.Clear();
            foreach (var item in items)
            {
                StoreInfo.items[item.ItemId] = item;
            }
            // Categories are only counted for this message and never kept, so items can be looked
            // up here but categories cannot, unlike Soomla's StoreInfo.
            Host.Print("[store] Initialize(version " + storeAssets.GetVersion() + "): " + items.Count + " items, "
                + storeAssets.GetCategories().Length + " categories");
            return true;
        }
    }

    public static class StoreInfo
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (itemId == null || !items.TryGetValue(itemId, out item))
            {
                throw new VirtualItemNotFoundException(itemId);
            }
            return item;
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId, string payload = "")
        {
            Host.Print("[store] BuyItem(" + itemId + ")");
            var item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
            if (item == null)
            {
                throw new VirtualItemNotFoundException(itemId);
            }
            item.Buy(payload);
        }

        public static int GetItemBalance(string itemId)
        {
            return StoreInfo.GetItemByItemId(itemId).GetBalance();
        }

        public static void GiveItem(string itemId, int amount)
        {
            StoreInfo.GetItemByItemId(itemId).Give(amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            StoreInfo.GetItemByItemId(itemId).Take(amount);
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        /// <summary>
        /// Nothing here ever raises OnUnexpectedStoreError, whereas Soomla raises it on store
        /// failures.
        /// </summary>
        public static Action<int> OnUnexpectedStoreError = delegate { };
    }
}
