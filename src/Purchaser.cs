using UnityEngine;

/// <summary>
/// Asks billing for a product and, when it is paid, grants it through the store.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;

    public string[] product_keys;       // Indexed by InAppItem

    void Awake()
    {
        instance = this;
    }

    public void BuyProduct(string key)
    {
        if (UnityEngine.Purchasing.Billing.Buy(key))
        {
            StoreManager.instance.SuccessfullyPurchased((InAppItem)System.Array.IndexOf(product_keys, key));
        }
    }
}
