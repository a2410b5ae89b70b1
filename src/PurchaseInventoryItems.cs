/// <summary>
/// Store items InAppPurchase sells; each name is also the item's store product id.
/// </summary>
public enum PurchaseInventoryItems
{
    SKU_STARTER_KIT,
    SKU_HILL_STARS,
    SKU_ARMFUL_OF_STARS,
    SKU_STAR_BAG,
    SKU_BOX_STARS,
    SKU_CAR_STARS,
    SKU_20_HP,
    SKU_120_HP,
    SKU_300_HP,
    SKU_DOUBLE_STARS
}
