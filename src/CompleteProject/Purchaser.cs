/*
 * Sets up Unity IAP for one non-consumable product, NoADS, and records whether it is owned in the
 * PlayerPrefs key "NoADS" (1 owned, 0 not). Start calls InitializePurchasing, which registers the
 * product under one store-specific name for both the Apple and Google Play stores and hands this
 * object to UnityPurchasing as its listener. The store then answers through OnInitialized or
 * OnInitializeFailed. The controller and extension provider are static, so every Purchaser
 * instance shares them, and BuyNonConsumable and RestorePurchases only log until both are set.
 * Purchase outcomes arrive later through ProcessPurchase and OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Set only in OnInitialized; IsInitialized needs both this and the extension provider to
        /// be non-null.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        /// <summary>
        /// Cross-platform product ID used when buying and when matching receipts and purchases; the
        /// two store-specific names below map to it.
        /// </summary>
        private static string kProductIDNonConsumable = "NoADS";

        private static string kProductNameAppleNonConsumable = "com.bradenia.colorjump_noads";
        private static string kProductNameGooglePlayNonConsumable = "com.bradenia.colorjump_noads";

        public GameManger GM;

        private void Start()
        {
            // Skips initializing again when an earlier instance has already filled the static
            // controller.
            if (m_StoreController == null)
                InitializePurchasing();
        }

        public void InitializePurchasing()
        {
            if (IsInitialized())
                return;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs
            {
                {kProductNameAppleNonConsumable, AppleAppStore.Name},
                {kProductNameGooglePlayNonConsumable, GooglePlay.Name},
            });
            // Asynchronous: the result comes back later as a call to OnInitialized or
            // OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyNonConsumable()
        {
            BuyProductID(kProductIDNonConsumable);
        }

        /// <summary>
        /// Looks the product up by its cross-platform ID and starts a purchase only if the store
        /// knows it and reports it available. Every failure path, including a thrown exception, is
        /// only logged. A purchase that does start reports back through ProcessPurchase or
        /// OnPurchaseFailed.
        /// </summary>
        private void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    var product = m_StoreController.products.WithID(productId);
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log(
                            "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            // The store restore call is made only on iOS and macOS players; other platforms skip
            // it but still show the same completion UI.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Runs when the store finishes restoring; a true result turns on GM's black and
                // network objects and sets the network sprite to "complete".
                apple.RestoreTransactions((result) =>
                {
                    if (result)
                    {
                        GM.Black_Object.SetActive(true);
                        GM.Network_Object.SetActive(true);
                        GM.Network_UI.spriteName = "complete";
                    }
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");
                });
                // Runs right after the restore is started, without waiting for its callback, and
                // sets NoADS to 1 if the product already has a receipt.
                for (int i = 0; i < m_StoreController.products.all.Length; i++)
                {
                    if (string.Equals(m_StoreController.products.all[i].definition.id, kProductIDNonConsumable,
                            StringComparison.Ordinal) && m_StoreController.products.all[i].hasReceipt)
                        PlayerPrefs.SetInt("NoADS", 1);
                }
            }
            else
            {
                GM.Black_Object.SetActive(true);
                GM.Network_Object.SetActive(true);
                GM.Network_UI.spriteName = "complete";
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            // The flag is reset first, so it reads 1 only when the store reports a receipt for
            // NoADS; with no receipt it ends at 0 even if it was 1 before.
            PlayerPrefs.SetInt("NoADS", 0);
            for (int i = 0; i < m_StoreController.products.all.Length; i++)
            {
                if (string.Equals(m_StoreController.products.all[i].definition.id, kProductIDNonConsumable,
                        StringComparison.Ordinal) && m_StoreController.products.all[i].hasReceipt)
                    PlayerPrefs.SetInt("NoADS", 1);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Called by the store for each completed purchase; only the NoADS ID sets the flag, and
        /// any other ID is just logged.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                PlayerPrefs.SetInt("NoADS", 1);
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'",
                    args.purchasedProduct.definition.id));
            }
            // Complete is returned for recognized and unrecognized products alike, telling the
            // store that no further processing of the transaction is pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific ID rather than the cross-platform one.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
    }
}
