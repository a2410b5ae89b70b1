// Stand-in for the app store's billing SDK (no store here): no prices are reported and every
// purchase answers unpaid. Only a test, by setting nextAnswerPaid, gets one paid receipt; the
// stand-in has no store key, so that receipt is unsigned.
using System;
using System.Collections.Generic;

public class StoreReceipt
{
    public string sku;
    public string json;
    public string signature;
}

public static class StoreBilling
{
    /// <summary>Tests only: the next purchase answers with a paid receipt.</summary>
    public static bool nextAnswerPaid;

    static int orders;

    public static void QueryPrices(string[] skus, Action<Dictionary<string, string>> onPrices)
    {
        onPrices(new Dictionary<string, string>());
    }

    public static void Purchase(string sku, Action<StoreReceipt> onPaid, Action<string> onFailed)
    {
        if (!nextAnswerPaid)
        {
            onFailed("Billing unavailable");
            return;
        }
        nextAnswerPaid = false;
        orders++;
        onPaid(new StoreReceipt { sku = sku, json = "{\"orderId\":\"" + orders + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}", signature = string.Empty });
    }
}
