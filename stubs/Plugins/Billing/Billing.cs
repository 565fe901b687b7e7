// Stand-in for the game's billing (the Unity IAP wrapper UnityPurchaseHandler, its restore service, Prime31's GoogleIAB
// and StoreKit GUI base): it lists the products it is given and answers every purchase unpaid; it restores nothing.
// Only a test's own call of OnPurchaseSuccess makes a purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProductInfo
{
    public readonly string id;
    public readonly bool consumable;

    public ProductInfo(string id, bool consumable)
    {
        this.id = id;
        this.consumable = consumable;
    }
}

public enum RestoreStatus { Timeout }

public interface IInAppPurchaseService
{
    void restoreCompletedTransactions();
    bool areTransactionsRestored();
    void setTransactionFinish();
}

public class UnityPurchaseHandler : IInAppPurchaseService
{
    public static Action<List<string>, List<string>> OnInitialiseSuccess;
    public static Action<string> OnInitialiseFail;
    public static Action<string> OnPurchaseSuccess;
    public static Action<string> OnPurchaseFail;

    static UnityPurchaseHandler instance;
    List<ProductInfo> products = new List<ProductInfo>();

    public static UnityPurchaseHandler Instance { get { return instance ?? (instance = new UnityPurchaseHandler()); } }

    /// <summary>Lists the products; this stand-in's store gives no prices.</summary>
    public void Init(List<ProductInfo> productList)
    {
        products = productList;
        OnInitialiseSuccess?.Invoke(products.Select(p => p.id).ToList(), products.Select(p => string.Empty).ToList());
    }

    public void PurchaseProduct(string productId)
    {
        Debug.Log("Billing stand-in: " + productId + " is not paid for");
        OnPurchaseFail?.Invoke("unpaid: " + productId);
    }

    public void restoreCompletedTransactions() { Debug.Log("Billing stand-in: nothing to restore"); }

    public bool areTransactionsRestored() { return false; }

    public void setTransactionFinish() { }
}

public static class GoogleIAB
{
    public static void init(string publicKey) { }
}

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour { }
}
