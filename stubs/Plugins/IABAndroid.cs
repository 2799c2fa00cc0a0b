// Stand-in of the billing plug-in (IABAndroid): no store is reached here. It answers unpaid: a
// purchase reports the product not bought, unless a test's own call marked it paid; a restore
// reports the paid ones. Results arrive through purchaseResultEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
    /// <summary>A purchase's or a restore's result: the product id and whether it is bought.</summary>
    public static event Action<string, bool> purchaseResultEvent;

    static readonly HashSet<string> paid = new HashSet<string>();

    /// <summary>For tests only: the store now counts this product as paid.</summary>
    public static void SetPaidForTest(string productId) => paid.Add(productId);
    public static void ClearPaidForTest() => paid.Clear();

    public static void purchaseProduct(string productId)
    {
        bool bought = paid.Contains(productId);
        Debug.Log("IAB: purchaseProduct " + productId + (bought ? ": bought" : ": not bought"));
        purchaseResultEvent?.Invoke(productId, bought);
    }

    public static void restoreTransactions()
    {
        Debug.Log("IAB: restoreTransactions");
        foreach (string productId in new List<string>(paid)) purchaseResultEvent?.Invoke(productId, true);
    }
}
