/*
 * Sells four consumable gold products through Unity IAP and grants their rewards. The single
 * instance is created on first use of Instance. Its constructor registers the products and hands
 * the instance to UnityPurchasing as the store listener. The store later calls OnInitialized,
 * which stores the controller and extensions that BuyProductID, GetPrice and Restore need; until
 * then those methods only log or return an empty string. For each purchase, ProcessPurchase
 * reports it to Analytics, validates the receipt, and grants the matching reward through
 * wboglobal.GData.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;
using dorveno; 

namespace Utils
{
    /// <summary>
    /// The store calls this object's On... methods and ProcessPurchase, because the constructor
    /// passes it to UnityPurchasing.Initialize.
    /// </summary>
    public class IAP : IStoreListener
    { //  Unity Store controller and store-specific extensions.
        IStoreController m_controller;
        IExtensionProvider m_extensions;

        private static System.Action<bool>
            bo;

        /// <summary>
        /// Builds the product catalogue and starts initialization. The product ID fields are
        /// already set here, because instance field initializers run before the constructor body.
        /// </summary>
        public IAP()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); // add store-specific billing modules
            // Each product uses the same ID on Google Play and on the Apple App Store.
            builder.AddProduct(GOLDS_PACK_BIG, ProductType.Consumable, new IDs
                                                        {
                                                            { GOLDS_PACK_BIG, GooglePlay.Name},
                                                            { GOLDS_PACK_BIG, AppleAppStore.Name}
                                                        });
            builder.AddProduct(GOLDS_PACK_MEDIUM, ProductType.Consumable, new IDs
                                                        {
                                                            { GOLDS_PACK_MEDIUM, GooglePlay.Name},
                                                            { GOLDS_PACK_MEDIUM, AppleAppStore.Name}
                                                        });
            builder.AddProduct(GOLDS_PACK_SMALL, ProductType.Consumable, new IDs
                                                        {
                                                            { GOLDS_PACK_SMALL, GooglePlay.Name},
                                                            { GOLDS_PACK_SMALL, AppleAppStore.Name}
                                                        });
            builder.AddProduct(GOLDS_STARTTER_PACK, ProductType.Consumable, new IDs
                                                        {
                                                            { GOLDS_STARTTER_PACK, GooglePlay.Name},
                                                            { GOLDS_STARTTER_PACK, AppleAppStore.Name}
                                                        });

            // Returns at once; the store later calls OnInitialized or OnInitializeFailed on this
            // object.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Created on the first read of Instance, so that first read is what starts store
        /// initialization.
        /// </summary>
        static IAP s_instance = null;
        public static IAP Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new IAP();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Only starts a purchase; the outcome arrives later through ProcessPurchase or
        /// OnPurchaseFailed, not as a return value.
        /// </summary>
        public void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                Product product = m_controller.products.WithID(productId);

                // An unknown ID gives a null product. A product the store marks unavailable is
                // also refused. Both cases are only logged.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    m_controller.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        /// <summary>
        /// True only after OnInitialized has stored both objects, and stays false if initialization
        /// fails.
        /// </summary>
        public bool IsInitialized()
        {
            return m_controller != null && m_extensions != null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_controller = controller;
            m_extensions = extensions;
        }


        /// <summary>
        /// A failure is ignored, so IsInitialized keeps returning false and every later store call
        /// just logs.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }


        /// <summary>
        /// A failed purchase grants nothing and is not reported any further.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
        }

        /// <summary>
        /// Returns the store's localized price text for the ID, or an empty string when the store
        /// is not ready or no product has that ID.
        /// </summary>
        public string GetPrice(string productId)
        {
            if (m_controller == null)
                return string.Empty;

            // Linear scan over all registered products; the first product whose ID matches is
            // used.
            foreach (Product product in m_controller.products.all)
                if (product.definition.id == productId)
                {
                    return product.metadata.localizedPriceString;
                }

            return string.Empty;
        }

        /// <summary>
        /// Restoring is attempted only on iPhone and macOS players, through the Apple extension; on
        /// other platforms it logs and does nothing.
        /// </summary>
        public void Restore()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer))
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_extensions.GetExtension<IAppleExtensions>();
                // The callback only logs; any restored transactions arrive through
                // ProcessPurchase.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
                                           

        /// <summary>
        /// The store calls this for each completed purchase; returning Complete tells the store the
        /// transaction needs no further delivery.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            bool validPurchase = true;

            // Checks receipts against the embedded Google Play and Apple data and against the
            // app's bundle identifier.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
            try
            {
                // Analytics reporting is best effort: any exception from it is swallowed so that
                // purchase handling continues.
                Analytics.Transaction(e.purchasedProduct.definition.id, 
				                      e.purchasedProduct.metadata.localizedPrice,
				                      e.purchasedProduct.metadata.isoCurrencyCode,
				                      e.purchasedProduct.receipt,
				                      null);
            }
            catch (Exception )
            {
            }

            try
            {
                // Throws IAPSecurityException for a bad receipt; other exception types are not
                // caught here and leave this method. Valid receipts are only logged.
                IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                }
            }
            catch (IAPSecurityException )
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            // A rejected receipt still returns Complete, so the transaction is closed without any
            // reward.
            if(validPurchase == false)
                return PurchaseProcessingResult.Complete;

            // Rewards are chosen by ID: the big pack gives 2500 gold cubes, medium 1200 and small
            // 500. An ID that matches none of the products grants nothing.
            if (e.purchasedProduct.definition.id == GOLDS_PACK_BIG)
                wboglobal.GData.AddGoldCubes (2500); 

            if (e.purchasedProduct.definition.id == GOLDS_PACK_MEDIUM)
                wboglobal.GData.AddGoldCubes (1200); 

            if (e.purchasedProduct.definition.id == GOLDS_PACK_SMALL)
                wboglobal.GData.AddGoldCubes (500); 

            // The starter pack gives a tank (argument 50) plus 500 gold. It is the only branch
            // that saves game data in this method.
            if (e.purchasedProduct.definition.id == GOLDS_STARTTER_PACK)
            {
                wboglobal.GData.GiveTank (50);
                wboglobal.GData.AddGoldCubes (500);
                wboglobal.GData.Save ();
            }
			// Every accepted purchase reaches this line, whatever the product, so any of them sets
			// the isvip preference to this fixed value and writes it to disk.
			PlayerPrefs.SetInt ("isvip", 23871);
			PlayerPrefs.Save ();


            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Store product IDs. They are readonly instance fields, but the constructor can read them
        /// because field initializers run first.
        /// </summary>
        public readonly string GOLDS_PACK_BIG = "cubs_pack_big";
        public readonly string GOLDS_PACK_MEDIUM = "cubs_pack_medium";
        public readonly string GOLDS_PACK_SMALL = "cubs_pack_small";
        public readonly string GOLDS_STARTTER_PACK = "starter_pack";
    }
}
