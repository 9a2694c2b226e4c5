/*
 * Sets up the Soomla store once and turns its purchase callbacks into EventManager events.
 * PURCHASE_START is raised when a purchase begins, and PURCHASE_FINISH after a success, a cancel
 * or a store error. COIN_BOUGHT is also raised for currency packs, carrying the coin total and the
 * pack amount.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;
using Screw;

public class CoinRewardedEventParams : EventManager.EventParams
{
    public int newCoin;
    public int rewardedCoin;
}

public class PurchaseEventParams : EventManager.EventParams
{
    public string itemID;
    public PurchaseEventParams(string id)
    {
        this.itemID = id;
    }
}

public class Billing : MonoBehaviour
{
    private static bool _initialized = false;

    void Awake()
    {
        Initialize();
    }

    public static void Initialize()
    {
        if (!_initialized)
        {
            // Store setup and handler registration run once per process; the flag stops Awake in a
            // reloaded scene from subscribing the handlers a second time.
            SoomlaStore.Initialize(new StoreAssets());

            StoreEvents.OnMarketPurchase += OnMarketPurchased;
            StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

            _initialized = true;
        }
    }

    static void OnMarketPurchased(
        PurchasableVirtualItem item, string payload,
        Dictionary<string, string> extra)
    {
        // Every completed purchase, of whatever item, grants one no-ads item and removes the
        // banner, so ShouldShowAds returns false from then on.
        StoreInfo.GetItemByItemId("noads").Give(1);
        Screw.Heyzap.DestroyBanner();
        if (item is VirtualCurrencyPack)
        {
            var pack = (VirtualCurrencyPack)item;

            CoinRewardedEventParams e = new CoinRewardedEventParams();

            e.newCoin = Settings.GetCoin();
            e.rewardedCoin = pack.CurrencyAmount;

            EventManager.TriggerEvent("COIN_BOUGHT", e);
        }
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams(item.ItemId));
    }

    static void OnMarketPurchaseStarted(PurchasableVirtualItem item)
    {
        EventManager.TriggerEvent("PURCHASE_START", new PurchaseEventParams(item.ItemId));
    }

    static void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
    {
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams(item.ItemId));
    }

    static void OnUnexpectedStoreError(int error)
    {
        EventManager.TriggerEvent("PURCHASE_FINISH", new PurchaseEventParams("item.ItemId"));
    }

    public static bool ShouldShowAds()
    {
        // Ads stay on while the no-ads balance is zero or below; a single purchase raises it to 1.
        return StoreInfo.GetItemByItemId("noads").GetBalance() <= 0;
    }

}
