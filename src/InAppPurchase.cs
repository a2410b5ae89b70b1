using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene object selling the store items. An item is granted only when the store answers paid and
/// its receipt passes AndroidSecurePurchase.Verify; every other answer fires OnPurchaseFailed.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
    /// <summary>
    /// Asks the store for its prices; the ones it reports replace those in PurchaseInventoryData.
    /// </summary>
    void Start()
    {
        StoreBilling.QueryPrices(Enum.GetNames(typeof(PurchaseInventoryItems)), OnPricesReceived);
    }

    void OnPricesReceived(Dictionary<string, string> prices)
    {
        PurchaseInventoryData.Clear();
        foreach (KeyValuePair<string, string> price in prices)
        {
            PurchaseInventoryData.AddItem((PurchaseInventoryItems)Enum.Parse(typeof(PurchaseInventoryItems), price.Key), price.Value);
        }
    }

    void Purchase(PurchaseInventoryItems item, UnityAction grant)
    {
        StoreBilling.Purchase(item.ToString(), (StoreReceipt receipt) =>
        {
            if (!AndroidSecurePurchase.Verify(receipt.json, receipt.signature))
            {
                Debug.Log("InAppPurchase receipt refused for " + item);
                GameController.OnPurchaseFailed.Invoke();
                return;
            }
            grant();
            GameController.OnPurchaseSucceded.Invoke();
        }, (string error) =>
        {
            Debug.Log("InAppPurchase " + item + " failed: " + error);
            GameController.OnPurchaseFailed.Invoke();
        });
    }

    /// <summary>
    /// 10000 coins and 10 lives, once: HAS_STARTER_PACK hides the offer afterwards.
    /// </summary>
    public void PurchaseStarterKit(UnityAction callback)
    {
        Purchase(PurchaseInventoryItems.SKU_STARTER_KIT, () =>
        {
            GameController.instance.UpdateCoins(10000, false);
            GameController.instance.UpdateKeys(10);
            PlayerPrefs.SetInt("HAS_STARTER_PACK", 1);
            callback();
        });
    }

    public void PurchaseHillStars()
    {
        Purchase(PurchaseInventoryItems.SKU_HILL_STARS, () => GameController.instance.UpdateCoins(8000, false));
    }

    public void PurchaseArmfulOfStars()
    {
        Purchase(PurchaseInventoryItems.SKU_ARMFUL_OF_STARS, () => GameController.instance.UpdateCoins(50000, false));
    }

    public void PurchaseStarBag()
    {
        Purchase(PurchaseInventoryItems.SKU_STAR_BAG, () => GameController.instance.UpdateCoins(200000, false));
    }

    public void PurchaseBoxStars()
    {
        Purchase(PurchaseInventoryItems.SKU_BOX_STARS, () => GameController.instance.UpdateCoins(500000, false));
    }

    public void PurchaseCarStars()
    {
        Purchase(PurchaseInventoryItems.SKU_CAR_STARS, () => GameController.instance.UpdateCoins(1000000, false));
    }

    public void Purchase20hp()
    {
        Purchase(PurchaseInventoryItems.SKU_20_HP, () => GameController.instance.UpdateKeys(20));
    }

    public void Purchase120hp()
    {
        Purchase(PurchaseInventoryItems.SKU_120_HP, () => GameController.instance.UpdateKeys(120));
    }

    public void Purchase300hp()
    {
        Purchase(PurchaseInventoryItems.SKU_300_HP, () => GameController.instance.UpdateKeys(300));
    }

    /// <summary>
    /// A day of double coins; ShopTimerController reads the saved end time and sets the flag.
    /// </summary>
    public void PurchaseDoubleStars()
    {
        Purchase(PurchaseInventoryItems.SKU_DOUBLE_STARS, () =>
        {
            GameController.instance.nextDoubleCoinsTime = DateTime.Now.AddDays(1);
            SaveLoadData.SaveDoubleDailyModiferTime(GameController.instance.nextDoubleCoinsTime);
        });
    }
}
