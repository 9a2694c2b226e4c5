// Stand-in for the Soomla Store SDK's items and purchase types (not on this machine), as
// StoreAssets.cs builds them. Each balance change is printed "[store] Give(id, n): balance b".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }

        public virtual int GetBalance()
        {
            return KeyValueStorage.GetInt("balance." + ItemId);
        }

        public virtual int Give(int amount)
        {
            return SetBalance("Give", amount, GetBalance() + amount);
        }

        public virtual int Take(int amount)
        {
            return SetBalance("Take", amount, Math.Max(0, GetBalance() - amount));
        }

        protected int SetBalance(string call, int amount, int balance)
        {
            KeyValueStorage.SetInt("balance." + ItemId, balance);
            Host.Print("[store] " + call + "(" + ItemId + ", " + amount + "): balance " + balance);
            return balance;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        protected virtual bool CanBuy()
        {
            return true;
        }

        public void Buy(string payload)
        {
            if (CanBuy())
            {
                PurchaseType.Buy(this, payload);
            }
            else
            {
                Host.Print("[store] " + ItemId + " is already owned");
            }
        }
    }

    // Holds no balance of its own: giving a pack gives its amount of the currency.
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        public override int GetBalance()
        {
            return 0;
        }

        public override int Give(int amount)
        {
            StoreInfo.GetItemByItemId(CurrencyItemId).Give(amount * CurrencyAmount);
            return 0;
        }

        public override int Take(int amount)
        {
            StoreInfo.GetItemByItemId(CurrencyItemId).Take(amount * CurrencyAmount);
            return 0;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // Bought once and kept: the balance is at most one.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        protected override bool CanBuy()
        {
            return GetBalance() < 1;
        }

        public override int Give(int amount)
        {
            return SetBalance("Give", amount, Math.Min(1, GetBalance() + amount));
        }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }

    public abstract class PurchaseType
    {
        internal abstract void Buy(PurchasableVirtualItem item, string payload);
    }

    // The market: starts the purchase and answers unpaid (cancelled), or paid when a test asks.
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }

        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            Host.Print("[store] market purchase of " + ProductId + " started");
            StoreEvents.OnMarketPurchaseStarted(item);
            // The answer comes back within Buy, while on a device the market's billing flow
            // finishes later, after its own purchase screen closes.
            if (!SoomlaStore.MarketAnswersPaid)
            {
                Host.Print("[store] market answered unpaid: " + ProductId + " cancelled");
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            Host.Print("[store] market answered paid: " + ProductId);
            item.Give(1);
            StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
        }
    }

    // Paid from a balance: the price is taken from the target item (the coins).
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }

        internal override void Buy(PurchasableVirtualItem item, string payload)
        {
            var target = StoreInfo.GetItemByItemId(TargetItemId);
            if (target.GetBalance() < Amount)
            {
                Host.Print("[store] not enough " + TargetItemId + " for " + item.ItemId);
                throw new InsufficientFundsException(TargetItemId);
            }
            // No item-purchase events are raised around this take and give, unlike Soomla, which
            // signals the purchase starting and completing.
            target.Take(Amount);
            item.Give(1);
        }
    }
}
