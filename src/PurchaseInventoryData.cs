/*
 * Static store of display strings for purchasable items, filled by AddItem and read by GetItem.
 * GetItem returns "Connecting" for items not yet added. It removes every ",00" from stored values,
 * so "4,00" is shown as "4".
 */
using UnityEngine;
using System.Collections.Generic;

public static class PurchaseInventoryData
{
    private static Dictionary<PurchaseInventoryItems, string> items = new Dictionary<PurchaseInventoryItems, string>();
    public static Dictionary<PurchaseInventoryItems, string> getItems { get { return items; } }

    public static void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so call Clear before refilling.
    /// </summary>
    public static void AddItem(PurchaseInventoryItems item, string value)
    {
        items.Add(item, value);
    }

    public static string GetItem(PurchaseInventoryItems item)
    {
        if (!items.ContainsKey(item))
        {
            return "Connecting";
        }

        string value = items[item];
        value = value.Replace(",00", string.Empty);

        return value;
    }
}
