using System;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Lives: a set of free lives that refills once NoMoreLives' wait has passed since lastPlayed,
/// and paid lives, the store's PAID_LIVES_CURRENCY balance.
/// </summary>
public class IAPManager : MonoBehaviour
{
    const int free_lives_set = 3;
    const int wait_minutes = 12;

    public int getFreeLives()
    {
        int lives = PlayerPrefs.GetInt("freeLives", free_lives_set);
        // Read as NoMoreLives reads it: a missing or unparsable stamp is long past.
        DateTime lastPlayed;
        DateTime.TryParse(PlayerPrefs.GetString("lastPlayed"), out lastPlayed);
        if (lives < free_lives_set && lastPlayed.AddMinutes(wait_minutes) <= DateTime.Now)
        {
            lives = free_lives_set;
            PlayerPrefs.SetInt("freeLives", lives);
        }
        return lives;
    }

    public void useFreeLives(int lives)
    {
        PlayerPrefs.SetInt("freeLives", getFreeLives() - lives);
    }

    public int getPaidLives()
    {
        return StoreInventory.GetItemBalance(GameAssets.PAID_LIVES_CURRENCY.ItemId);
    }

    public void usePaidLives(int lives)
    {
        StoreInventory.TakeItem(GameAssets.PAID_LIVES_CURRENCY.ItemId, lives);
    }

    public int getTotalLives()
    {
        return getFreeLives() + getPaidLives();
    }

    public void restorePurchases()
    {
        SoomlaStore.RestoreTransactions();
    }
}
