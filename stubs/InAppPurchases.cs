// Stand-in for the in-app billing SDK: no store is reached. Every purchase is answered unpaid
// (PurchaseCanceled) unless a test's own call has set it to pay.
using System.Collections.Generic;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseCanceled(string id);
}

public static class PELDERIXInAppPurchases
{
    /// <summary>Only a test sets this.</summary>
    internal static bool pays;
    internal static readonly HashSet<string> bought = new HashSet<string>();

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        if (!pays)
        {
            listener.PurchaseCanceled(id);
            return;
        }
        bought.Add(id);
        listener.PurchaseSuccessful(id);
    }
}
