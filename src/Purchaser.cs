using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Using libraries of Unity Purchasing Plugin
/// </summary>

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    //Store controllers i managers
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    /// <summary>
    /// Static, so a Purchaser in a later scene finds the store ready and Start skips
    /// initialization.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Set in Awake; points at the most recently woken Purchaser.
    /// </summary>
    public static Purchaser purchaserRef;
    //ID dels productes on ens les definim en aquest apartat.
    public static string PRODUCT_ID_LOSTVALLEY_PACK = "com.epicjourney.lostvalleypack";
    public static string PRODUCT_ID_ENERGYREFILL_PACK = "com.epicjourney.refillenergy";
    public static string PRODUCT_ID_INFINITEPACK_ORIGINAL_PACK = "com.epicjourney.energyinfinite.original";
    public static string PRODUCT_ID_INFINITEPACK_PACK = "com.epicjourney.energyinfinite";

    //Variables globals
    private string PriceValueString = "--";
    /// <summary>
    /// Shown until OnInitialized reads store prices; if initialization fails they stay as they are.
    /// The first pack shows "--" instead.
    /// </summary>
    private string RefillPriceValueString ="$ 0.99";
    private string InfinitePriceValueString = "$ 1.99";
    private string InfiniteOriginalPriceValueString = "$ 3.99";




    void Awake()
    {
        purchaserRef = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing, initialize it.
        if (m_StoreController == null)
        {
            // Checks only the controller; InitializePurchasing also requires the extension
            // provider.
            InitializePurchasing();
        }
    }

    /// <summary>
    /// this function to start the purchasing module
    /// </summary>

    // METODE 1. Funció per tal de crear les compres mitjançant el modul de compres, aquí s'instancien totes i cadascuna de les comrpes que tindrem oferides.

    public void InitializePurchasing()
    {
        // Both references are set only in OnInitialized, so this returns early only after a
        // successful start.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Non-consumables come back through receipts; the refill is consumable and can be bought
        // any number of times.
        builder.AddProduct(PRODUCT_ID_LOSTVALLEY_PACK, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_ID_ENERGYREFILL_PACK, ProductType.Consumable);
        builder.AddProduct(PRODUCT_ID_INFINITEPACK_PACK, ProductType.NonConsumable);
        // Registered so its price can be read in SetLocalizedPriceValue.
        builder.AddProduct(PRODUCT_ID_INFINITEPACK_ORIGINAL_PACK, ProductType.NonConsumable);

        // Asynchronous: the answer comes to OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// this function to Get price localized value
    /// </summary>
    public string GetLocalizedPriceValue()
    {
        // Localized price of the first pack; "--" until the store reports it.
        return PriceValueString;
    }


    /// <summary>
    /// this function to Get price localized value
    /// </summary>
    public string GetLocalizedRefillPrice()
    {
        return RefillPriceValueString;
    }

    /// <summary>
    /// this function to Get price localized value of this pack
    /// </summary>
    public string GetLocalizedInfinitePrice()
    {
        return InfinitePriceValueString;
    }

    /// <summary>
    /// this method to Get price localized value of this pack
    /// </summary>
    public string GetLocalizedInfiniteOriginalPrice()
    {
        return InfiniteOriginalPriceValueString;
    }

    /// <summary>
    /// this function to Set price localized value
    /// </summary>
    void SetLocalizedPriceValue()
    {
        // Before initialization the placeholder texts are kept.
        if (IsInitialized())
        {
            // WithID is dereferenced directly, so each ID here must be one added in
            // InitializePurchasing.
            PriceValueString = m_StoreController.products.WithID(PRODUCT_ID_LOSTVALLEY_PACK).metadata.localizedPriceString.ToString();
            RefillPriceValueString = m_StoreController.products.WithID(PRODUCT_ID_ENERGYREFILL_PACK).metadata.localizedPriceString.ToString();
            InfiniteOriginalPriceValueString = m_StoreController.products.WithID(PRODUCT_ID_INFINITEPACK_ORIGINAL_PACK).metadata.localizedPriceString.ToString();
            InfinitePriceValueString = m_StoreController.products.WithID(PRODUCT_ID_INFINITEPACK_PACK).metadata.localizedPriceString.ToString();

        }
    }

    /// <summary>
    /// Check if the purchasing module is initialized
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Check if the Lost Valley Pack is already purchased
    /// </summary>
    public void CheckAlreadyPurchased()
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            var product = m_StoreController.products.WithID(PRODUCT_ID_LOSTVALLEY_PACK);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.hasReceipt)
            {
                // A receipt sets the saved flag; with no receipt the flag is left as it was and
                // never cleared.
                SaveManager.SaveManagerRef.PackOnePurchased = 1;
                
            }
        }

    }



    /// <summary>
    /// Check if the IAP Infinite Pack has been purchased.
    /// </summary>

    public void CheckInfinitePackAlreadyPurchased()
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            var product = m_StoreController.products.WithID(PRODUCT_ID_INFINITEPACK_PACK);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.hasReceipt)
            {
                SaveManager.SaveManagerRef.InfinitePackPurchased = 1;
                // The energy manager may be absent in this scene, so the HUD is hidden only when
                // it exists.
                if (EnergyManager.EnergyManagerRef != null)
                {
                    EnergyManager.EnergyManagerRef.HideEnergyBarHUD();
                }
            }
        }
    }


    /// <summary>
    /// List of routines to start the purchasing process
    /// </summary> 



    //Funció 1
    //Funció comprar la LostValley Pack
    public void BuyLostValleyPack()
    {
        
        // Returns nothing; success reaches the game only through ProcessPurchase.
        BuyProductID(PRODUCT_ID_LOSTVALLEY_PACK);
    }

    //Funció 2
    //Funció per tal de comprar la recàrrega d'energia
    public void BuyRefillEnergyPack()
    {
       
        BuyProductID(PRODUCT_ID_ENERGYREFILL_PACK);
    }


    //Funció 3
    //Funció per tal de comprar la Infinite Pack
    public void BuyInfiniteEnergyPack()
    {
       
        BuyProductID(PRODUCT_ID_INFINITEPACK_PACK);
    }


    /// <summary>
    ///Funcions de compres de producte
    /// </summary>
    /// <param name="productId"></param>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Metode per tal de restaurar les compres que hem fet prèviament.
    /// </summary>
    public void RestorePurchases()
    {
        //Si no s'ha InicialitzatRes de res a fer
        if (!IsInitialized())
        {
            // Restore needs the extension provider, so nothing is tried before initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restaurem les compres només a Apple dispositius

        if (Application.platform == RuntimePlatform.IPhonePlayer ||  Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions
            (
                (result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                }
           );
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //Mètodes buils per defecte en aquesta classe de compres, el suïtlitzem per la incialització i per a que fallin els productes de forma acceptable.

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Runs only after both references are stored, so the ownership checks and price reads see
        // an initialized store.
        CheckAlreadyPurchased();
        CheckInfinitePackAlreadyPurchased();
        SetLocalizedPriceValue();
    }

    /// <summary>
    /// Both references stay null, so buying or restoring only logs "Not initialized" and prices
    /// stay placeholders.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }





    /// <summary>
    /// Un of the most important functions, this class is the core where we generate the process for the production and delivery of the products.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Here you can add the methods for call by virtue of the purchases. In this case, the switches are for the different packages.
        //---------------------------------------------------------------------------------------------------------------------------
        // Switch for the Lost Valley Pack.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_ID_LOSTVALLEY_PACK, StringComparison.Ordinal))
        {
            // This branch only notifies the paywall and HUD when present; PackOnePurchased is set
            // from the receipt in CheckAlreadyPurchased.
            Debug.Log("ProductSuccessfullyPurchased");
            if (PaywallController.PaywallControllerRef != null)
            {
                PaywallController.PaywallControllerRef.ProductSuccessfullyPurchased();
            }
            if (GameHUD.GameHudRef != null)
            {
                GameHUD.GameHudRef.ProductSuccessfullyPurchased();
            }
        }
        // Otherwise ...
        else
        {
            // ... report the unknown product
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        //---------------------------------------------------------------------------------------------------------------------------
        // Switch for the Refill Energy Pack Pack.

        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_ID_ENERGYREFILL_PACK, StringComparison.Ordinal))
        {
            // Each refill purchase calls RefillEnergyBar(3) and records that a purchase has
            // happened.
            SaveManager.SaveManagerRef.RefillEnergyBar(3);
            SaveManager.SaveManagerRef.IsAnyPurchaseHappenedEver = 1;
            
            // Analytics events are sent only when the agent exists.
            if (GameAnalyticsScript.FlurryAgent != null)
            {
                GameAnalyticsScript.FlurryAgent.service.LogEvent("IAP_REFILL_PURCHASED");
            }
        }

        //---------------------------------------------------------------------------------------------------------------------------
        // Switch for the Infiinte Energy delivery.

        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_ID_INFINITEPACK_PACK, StringComparison.Ordinal))
        {
            // Same flag CheckInfinitePackAlreadyPurchased sets from a receipt, so both paths
            // agree.
            SaveManager.SaveManagerRef.InfinitePackPurchased = 1;
            SaveManager.SaveManagerRef.IsAnyPurchaseHappenedEver = 1;


            if (EnergyManager.EnergyManagerRef != null)
            {
                EnergyManager.EnergyManagerRef.HideEnergyBarHUD();
            }


            if (GameAnalyticsScript.FlurryAgent != null)
            {
                GameAnalyticsScript.FlurryAgent.service.LogEvent("IAP_COMPLETEPACK_PURCHASED");
            }
           
        }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
    }



    /// <summary>
    /// Only logs; no saved flag or UI changes when a purchase fails.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
