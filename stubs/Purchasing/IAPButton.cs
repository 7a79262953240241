// Stand-in for Unity IAP's IAPButton (billing service), a plain replacement: a purchase goes to no store and
// answers unpaid. Only a test's own call to CompletePurchase completes one; the scene wires completions on.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public class PurchaseEvent : UnityEvent<string> { }

        public string productId;
        public PurchaseEvent onPurchaseComplete = new PurchaseEvent();

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => Engine.Notes.Add("purchase of " + productId + " not paid"));
        }

        public void CompletePurchase() => onPurchaseComplete.Invoke(productId);
    }
}
