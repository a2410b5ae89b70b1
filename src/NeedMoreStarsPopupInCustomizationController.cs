/*
 * Offers the star pack that fits the shortfall passed to Setup. A shortfall up to 8000 gets the
 * hill pack, 8001 to 50000 the armful and 50001 to 200000 the bag, so a shortfall of 1800 offers
 * the hill pack. Above 200000 no pack is set up, and buying only closes the popup. The button
 * caption comes from PurchaseInventoryData.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class NeedMoreStarsPopupInCustomizationController : NeedMoreStarsPopupController {
    
    [SerializeField]
    private Text shopItemText;
    [SerializeField]
    private Text buttonText;
    [SerializeField]
    private Sprite[] itemsImages;
    [SerializeField]
    private Image itemImage;
    private InAppPurchase _inAppPurchase;
    /// <summary>
    /// Looked up in the scene on first use, then cached.
    /// </summary>
    private InAppPurchase inAppPurchase
    {
        get
        {
            if(!_inAppPurchase)
            {
                _inAppPurchase = FindObjectOfType<InAppPurchase>();
            }
            return _inAppPurchase;
        }
    }
    private string defaultText;
    private int needCoinsSaved;
    void Awake()
    {
        // Captured once and restored at every Setup, so a shortfall above 200000 shows this
        // caption rather than the last pack's text.
        defaultText = buttonText.text;
    }
    public void BuybuttonHandler()
    {
        // Uses the shortfall saved by the most recent Setup, with the same bounds Setup used.
        if(needCoinsSaved<=8000){
            inAppPurchase.PurchaseHillStars();
        }
        if(needCoinsSaved>8000 && needCoinsSaved<=50000){
            inAppPurchase.PurchaseArmfulOfStars();
        }
        if(needCoinsSaved>50000 && needCoinsSaved<=200000){
            inAppPurchase.PurchaseStarBag();
        }
        OnCloseButtonPressed();
    }

    public void Setup(int needCoins)
    {
        buttonText.text = defaultText;
        needCoinsSaved = needCoins;
        if(needCoins<=8000){
            shopItemText.text = LocalizationManager.GetText("HEAP_STARS") + " \n 8000 ";
            buttonText.text = PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_HILL_STARS);
            itemImage.sprite = itemsImages[0];
        }
        if(needCoins>8000 && needCoins<=50000){
            shopItemText.text = LocalizationManager.GetText("ARMFUL_STARS")+" \n 50000 ";
            buttonText.text = PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_ARMFUL_OF_STARS);
            itemImage.sprite = itemsImages[1];
        }
        if(needCoins>50000 && needCoins<=200000){
            shopItemText.text = LocalizationManager.GetText("BAG_STARS")+" \n 200000 ";
            buttonText.text = PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_STAR_BAG);
            itemImage.sprite = itemsImages[2];
        }
    }
}
