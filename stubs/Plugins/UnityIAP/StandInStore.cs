// Plain stand-in for Unity IAP's billing: the one switch that makes the unpaid stand-in store pay.
namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>
        /// For tests only: a test sets it to make the stand-in store's purchases succeed (ProcessPurchase with a made-up
        /// transaction and receipt). False by default: every purchase fails with PaymentDeclined. No setting turns it on.
        /// </summary>
        public static bool StandInPays;
    }
}
