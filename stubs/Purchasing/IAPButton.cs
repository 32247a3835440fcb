// Stand-in for the app store: a purchase button with its product, and the store's answer. No money can
// be taken here, so the store answers every purchase unpaid; only a test sets it to answer paid.
using System;

namespace UnityEngine.Purchasing
{
    public class IAPButton : Behaviour
    {
        /// <summary>The store's answer to a purchase: unpaid, unless a test sets it.</summary>
        public static bool answerPaid;

        public string productId;
        public Action onPurchaseComplete;

        /// <summary>The click: asks the store for this button's product.</summary>
        public void Purchase() { Purchase(productId); }

        /// <summary>Asks the store for a product; a paid answer completes it on that product's button.</summary>
        public void Purchase(string product)
        {
            if (!answerPaid)
            {
                Debug.Log("The store did not take the payment for " + product);
                return;
            }
            foreach (IAPButton button in FindObjectsOfType(typeof(IAPButton)))
            {
                if (button.productId == product) button.onPurchaseComplete();
            }
        }
    }
}
