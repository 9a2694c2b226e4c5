/*
 * Reads and writes game settings in PlayerPrefs and keeps the coin balance in the Soomla store.
 * Coin changes accumulate in pendingCoin and reach the store only in Save, while GetCoin adds the
 * pending amount to the store balance so callers see the net total. Characters are store items,
 * and a nonzero balance marks one as owned.
 */
using UnityEngine;

using Soomla;
using Soomla.Store;

public class Settings
{
    /// <summary>
    /// Net coins earned minus spent since the last Save; may be positive or negative.
    /// </summary>
    static int pendingCoin = 0;

    #region Game
    static public int GetHightScore()
    {
        // Zero when no score was stored, since PlayerPrefs.GetInt defaults to 0.
        return PlayerPrefs.GetInt("_HIGHT_SCORE_");
    }

    static public bool UpdateHightScore(int score)
    {
        int highestScore = GetHightScore();
        // Only a strictly higher score is stored, and true tells the caller a new record was set.
        if (highestScore < score)
        {
            PlayerPrefs.SetInt("_HIGHT_SCORE_", score);
            return true;
        }
        return false;
    }

    static public int GetCoin()
    {
        return StoreInfo.GetItemByItemId("currency_coins").GetBalance() + pendingCoin;
    }

    static public void AddCoin(int coins, bool save = false)
    {
        pendingCoin += coins;
        if (save)
        {
            // Save flushes every pending change, not only this one.
            Save();
        }
    }

    static public void SpendCoin(int coins, bool save = false)
    {
        pendingCoin -= coins;
        if (save)
        {
            Save();
        }
    }

    static public int GetPlayCounter()
    {
        return PlayerPrefs.GetInt("_PLAY_COUNTER_");
    }

    static public void IncreasePlayCounter()
    {
        PlayerPrefs.SetInt("_PLAY_COUNTER_", GetPlayCounter() + 1);
    }

    static public int GetGiftPlayCounter()
    {
        return PlayerPrefs.GetInt("_GIFT_PLAY_COUNTER_", 0);
    }

    static public void SetGiftPlayCounter(int value)
    {
        PlayerPrefs.SetInt("_GIFT_PLAY_COUNTER_", value);
    }

    static public int CurrentVideoReward
    {
        get
        {
            return PlayerPrefs.GetInt("_VIDEO_REWARD_", 35);
        }
        set
        {
            PlayerPrefs.SetInt("_VIDEO_REWARD_", value);
        }
    }

    #endregion

    #region Character
    static public string GetActiveCharacter()
    {
        string active = PlayerPrefs.GetString("_ACTIVE_CHARACTER_", null);
        if (active == null || active.Length == 0)
        {
            // An unset or empty value falls back to the hippo, which IsCharacterUnlocked treats as
            // always owned.
            return "CHARACTER_HIPPO";
        }

        return active;
    }

    static public void SetActiveCharacter(string id)
    {
        PlayerPrefs.SetString("_ACTIVE_CHARACTER_", id);
    }

    static public bool UnlockCharacter(Character c)
    {
        int coins = GetCoin();
        PurchasableVirtualItem vgood = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(c.ID);
        // Only an unowned character is charged; one already owned returns true without spending.
        // The price is TimeCtrl.HippoSpinCost for every character, and the coin check counts
        // pending coins.
        if (vgood.GetBalance() == 0)
        {
            if (coins >= TimeCtrl.HippoSpinCost)
            {
                vgood.Give(1);
                // Spending with save flushes all pending coins to the store, including earlier
                // unsaved additions.
                SpendCoin(TimeCtrl.HippoSpinCost, true);
                return true;
            }
            else
            {
                Debug.Log("Not enough fund to buy " + c.ID);
                return false;
            }
        }
        return true;
    }

    static public void GiveCharacter(Character c)
    {
        StoreInventory.GiveItem(c.ID, 1);
        c.unlocked = true;
    }

    static public bool IsCharacterUnlocked(string ID)
    {
        try
        {
            // A lookup that throws, such as for an unknown ID, is logged and counts as locked.
            return string.Compare(ID, "CHARACTER_HIPPO") == 0 || StoreInfo.GetItemByItemId(ID).GetBalance() > 0;
        }
        catch (System.Exception)
        {
            Debug.Log("Item " + ID + " not found");
        }

        return false;
    }
    #endregion

    static public void Save()
    {
        // Applies the net change: adding 50 then spending 20 leaves 30 pending and one GiveItem of
        // 30.
        if (pendingCoin > 0)
        {
            StoreInventory.GiveItem("currency_coins", pendingCoin);
        }

        if (pendingCoin < 0)
        {
            StoreInventory.TakeItem("currency_coins", -pendingCoin);
        }

        pendingCoin = 0;
    }
}
