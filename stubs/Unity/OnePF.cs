// Stands in for OpenIAB (OnePF) billing: a purchase stays unpaid unless a test sets OpenIAB.StandInPaid.
using System;

namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; set; }
        public string Token { get; set; }
    }

    public static class OpenIABEventManager
    {
        public static event Action<Purchase> purchaseSucceededEvent;
        internal static void Succeeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
    }

    public static class OpenIAB
    {
        public static bool StandInPaid;
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            // Succeeds at once or does nothing and drops developerPayload; OpenIAB opens a
            // purchase flow instead.
            if (StandInPaid) OpenIABEventManager.Succeeded(new Purchase { Sku = sku, Token = "standin-" + Guid.NewGuid().ToString("N") });
        }
    }
}
