// Stand-in for the Soomla store: its items, balances kept in PlayerPrefs, and a market that
// answers unpaid unless a test's own call sets it to pay.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public class VirtualItem
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        public readonly string ItemId;

        public VirtualItem(string itemId)
        {
            ItemId = itemId;
            items[itemId] = this;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string itemId) : base(itemId) { }
    }

    public class LifetimeVG : VirtualItem
    {
        public LifetimeVG(string itemId) : base(itemId) { }
    }

    public class VirtualCurrencyPack : VirtualItem
    {
        public readonly int CurrencyAmount;
        public readonly string CurrencyItemId;

        public VirtualCurrencyPack(string itemId, int currencyAmount, string currencyItemId) : base(itemId)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    /// <summary>The market: it answers unpaid unless a test sets Pays.</summary>
    public static class Market
    {
        public static bool Pays;
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("balance." + itemId, 0); }

        public static void GiveItem(string itemId, int amount) { PlayerPrefs.SetInt("balance." + itemId, GetItemBalance(itemId) + amount); }

        public static void TakeItem(string itemId, int amount) { GiveItem(itemId, -amount); }

        /// <summary>
        /// This stub settles a purchase at once and only when Market.Pays is set; Soomla's own
        /// BuyItem for a market item goes through the platform's billing and reports the result
        /// through store events.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            Debug.Log("Market: " + itemId + (Market.Pays ? " paid" : " not paid"));
            if (!Market.Pays)
                return;
            VirtualItem item = VirtualItem.items[itemId];
            if (item is VirtualCurrencyPack pack)
                GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            else
                GiveItem(itemId, 1);
            if (item is LifetimeVG)
                PlayerPrefs.SetInt("bought." + itemId, 1);
        }
    }

    public static class SoomlaStore
    {
        /// <summary>Gives back each lifetime item bought before whose balance is 0.</summary>
        public static void RestoreTransactions()
        {
            // Here the bought flag kept in PlayerPrefs is the only record, where Soomla asks the
            // market.
            foreach (VirtualItem item in VirtualItem.items.Values)
                if (PlayerPrefs.GetInt("bought." + item.ItemId, 0) == 1 && StoreInventory.GetItemBalance(item.ItemId) == 0)
                    StoreInventory.GiveItem(item.ItemId, 1);
            Debug.Log("Market: transactions restored");
        }
    }
}
