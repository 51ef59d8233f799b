using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buying characters with real money through the store's billing. A character's store product id
/// is Config.GOOGLE_IAP_PRODUCT_ID_PREFIX followed by its CharacterSheet.productID; callers pass
/// the CharacterSheet.productID.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance = null;

    private IStoreController storeController;
    /// <summary>
    /// The callback of the purchase in progress. It runs only when the store reports the purchase
    /// as paid.
    /// </summary>
    private Action<int> onPurchased;

    //Singleton
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The products are read from the character collection, so this waits for GameManager's Awake.
    /// </summary>
    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
        {
            if (!string.IsNullOrEmpty(character.productID))
            {
                builder.AddProduct(Config.GOOGLE_IAP_PRODUCT_ID_PREFIX + character.productID, ProductType.NonConsumable);
            }
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void InitiatePurchase(string productId, Action<int> onPurchased)
    {
        this.onPurchased = onPurchased;
        storeController.InitiatePurchase(GetProduct(productId));
    }

    /// <summary>
    /// The store's price text in the player's currency, or an empty string for a product the store
    /// does not have.
    /// </summary>
    public string GetProductPrice(string productId)
    {
        Product product = GetProduct(productId);

        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    private Product GetProduct(string productId)
    {
        return storeController.products.WithID(Config.GOOGLE_IAP_PRODUCT_ID_PREFIX + productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        DiscoConsole.Instance.Log("Store ready", DiscoConsole.DiscoLogType.Purchasing);
    }

    /// <summary>
    /// Called by the store for a paid purchase only. The character id goes to the waiting
    /// callback, then the purchase is reported to analytics.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        string productId = product.definition.id.Substring(Config.GOOGLE_IAP_PRODUCT_ID_PREFIX.Length);

        DiscoConsole.Instance.Log("Purchase paid: " + productId, DiscoConsole.DiscoLogType.Purchasing);

        onPurchased(GameManager.Instance.characterCollection.GetCharacterIDFromProductID(productId));

        DiscoLytics.PurchaseEvent(productId, product.metadata.isoCurrencyCode, product.metadata.localizedPrice.ToString());

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        onPurchased = null;
        DiscoConsole.Instance.Log("Purchase failed: " + product.definition.id + " (" + reason + ")", DiscoConsole.DiscoLogType.Purchasing);
    }
}
