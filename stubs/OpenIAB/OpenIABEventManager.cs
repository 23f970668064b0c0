// Stand-in for the OpenIAB plugin's OpenIABEventManager (headless vendor stand-in; see README): the
// scene object that raises the billing events. Answers posted by OpenIAB are raised in its next Update.
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    private static readonly List<Action> _pending = new List<Action>();

    private void Update()
    {
        // Answers posted while these are raised wait for the next frame.
        for (int n = _pending.Count; n > 0; n--)
        {
            Action raise = _pending[0];
            _pending.RemoveAt(0);
            raise();
        }
    }

    // Queues an answer; with no manager in the scene, one is made so that the answer still arrives.
    private static void Post(Action raise)
    {
        _pending.Add(raise);
        if (FindObjectOfType<OpenIABEventManager>() == null)
        {
            new GameObject("OpenIABEventManager").AddComponent<OpenIABEventManager>();
        }
    }

    internal static void PostBillingSupported() => Post(() => billingSupportedEvent?.Invoke());
    internal static void PostBillingNotSupported(string error) => Post(() => billingNotSupportedEvent?.Invoke(error));
    internal static void PostQueryInventorySucceeded(Inventory inventory) => Post(() => queryInventorySucceededEvent?.Invoke(inventory));
    internal static void PostQueryInventoryFailed(string error) => Post(() => queryInventoryFailedEvent?.Invoke(error));
    internal static void PostPurchaseSucceeded(Purchase purchase) => Post(() => purchaseSucceededEvent?.Invoke(purchase));
    internal static void PostPurchaseFailed(int errorCode, string error) => Post(() => purchaseFailedEvent?.Invoke(errorCode, error));
    internal static void PostConsumePurchaseSucceeded(Purchase purchase) => Post(() => consumePurchaseSucceededEvent?.Invoke(purchase));
    internal static void PostConsumePurchaseFailed(string error) => Post(() => consumePurchaseFailedEvent?.Invoke(error));
}
