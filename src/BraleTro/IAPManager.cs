/*
 * Runs in-app purchasing through Unity IAP: it registers the configured consumable products,
 * starts purchases, and sends each receipt to the game server before confirming it with the store.
 * While a purchase is open, one IAPData record per store product id is kept in _iapDatas.
 * PurchaseProduct or ProcessPurchase creates the record, VerifyTransaction fills in its
 * transaction id, and the server reply finds it again by that id. ProcessPurchase answers Pending
 * except on a failed local Google Play check. The store transaction is closed only when
 * RemoveTransaction calls ConfirmPendingPurchase after a definite server result. Outcomes reach
 * other code through NotificationCenter posts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using MiviZo;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace BraleTro {
    public class IAPManager : SingletonData<IAPManager>, IStoreListener {
        const string WebSocketModulePay = "pay";

        private IStoreController _controller;
        private IAppleExtensions m_appleExtensions;
		private bool m_IsGooglePlayStoreSelected;
        /// <summary>
        /// Checks Google Play receipts locally before they go to the server; it is built in OnInit
        /// from the tangle data and the app identifier.
        /// </summary>
        private CrossPlatformValidator validator;
        /// <summary>
        /// Open purchases, at most one per store product id, because AddTransaction reuses an
        /// existing record.
        /// </summary>
        private List<IAPData> _iapDatas;

        /// <summary>
        /// True only on an Android device whose standard purchasing module targets Google Play; any
        /// other store or platform gives false.
        /// </summary>
        public static bool IsGooglePlayStoreSelected () {
            var currentAppStore = StandardPurchasingModule.Instance();
            return Application.platform == RuntimePlatform.Android && currentAppStore.appStore == AppStore.GooglePlay;
        }
        #region IAPData
		/// <summary>
		/// Linear search that returns the first record with this id, or null when none is open.
		/// </summary>
		private IAPData GetIAPDataByStoreProductID (string storeProductID) {
			IAPData iapData = null;
			for (int i = 0; i < _iapDatas.Count; i++) {
				IAPData data = _iapDatas.objectValue(i);
				if (data.storeProductID.Equals(storeProductID)) {
					iapData = data;
					break;
				}
			}

			return iapData;
		}

		private IAPData GetIAPDataByTransactionID (string transactionID) {
			IAPData iapData = null;
			for (int i = 0; i < _iapDatas.Count; i++) {
				IAPData data = _iapDatas.objectValue(i);
				// Records not yet through VerifyTransaction have no transaction id and are
				// skipped.
				if (data.transactionID != null && data.transactionID.Equals(transactionID)) {
					iapData = data;
					break;
				}
			}

			return iapData;
		}
        #endregion

        public Product [] GetProducts () {
            // Both product lookups return null until OnInitialized has stored the controller.
            if (_controller == null) {
				return null;
			}

            return _controller.products.all;
        }

        public Product GetProduct (string storeProductID) {
            if (_controller == null) {
				return null;
			}

			return _controller.products.WithStoreSpecificID(storeProductID);
		}

        protected override void OnInit () {
            Debug.Log("IAPManager OnInit");
			_iapDatas = new List<IAPData>();
            var module = StandardPurchasingModule.Instance();
            
            var builder = ConfigurationBuilder.Instance(module);
			// Cached once, so later calls all use the same store choice.
			m_IsGooglePlayStoreSelected = IsGooglePlayStoreSelected();
            var appIdentifier = Application.identifier;
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), appIdentifier);

            var productConfigs = ShopDataHandler.Instance.IAPProductConfigs;
            for (int i = 0; i < productConfigs.Count; i++) {
				var productConfig = productConfigs.dictionaryValue(i);
                var productId = productConfig.stringValue("productId");
                var storeProductId = productConfig.stringValue("productIdentifier");
				// Each product is consumable and uses the same store-specific id on both the App
				// Store and Google Play.
				builder.AddProduct (productId, ProductType.Consumable, new IDs () {
					{ storeProductId, AppleAppStore.Name },
					{ storeProductId, GooglePlay.Name }
				});
                
			}
            // Initialization finishes asynchronously in OnInitialized or OnInitializeFailed; until
            // then _controller is null and PurchaseProduct returns false.
            UnityPurchasing.Initialize(this, builder);
        }

        #region IStoreListener
        public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
            _controller = controller;
            m_appleExtensions = extensions.GetExtension<IAppleExtensions>();
            // InitUI only posts PurchaseInitialized through NotificationCenter.
            InitUI(controller.products.all);
            // Deferred purchases are only logged, by OnDeferred.
            m_appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

            Debug.Log("Available items:");
            foreach (var item in controller.products.all) {
                if (item.availableToPurchase) {
                    Debug.Log(string.Join(" - ", new [] {
                            item.metadata.localizedTitle,
                            item.metadata.localizedDescription,
                            item.metadata.isoCurrencyCode,
                            item.metadata.localizedPrice.ToString(),
                            item.metadata.localizedPriceString,
                            item.transactionID,
                            item.receipt
                        }));
                }
            }
        }

        private void InitUI (IEnumerable<Product> items) {
            NotificationCenter.Default.Post(IAPNotification.PurchaseInitialized);
        }

        public bool PurchaseProduct (string storeProductID) {
            IAPData iapData = GetIAPDataByStoreProductID(storeProductID);
			// An existing record means a purchase of this product is still open, so a second one
			// is refused until that record is removed.
			if (iapData != null) {
				return false;
			}
            Debug.LogFormat("GetIAPDataByStoreProductID {0}", storeProductID);
            Product item = GetProduct(storeProductID);
            if (item == null || _controller == null) {
                return false;
            }

			// The record is created before InitiatePurchase, so ProcessPurchase finds it through
			// AddTransaction rather than making a new one.
			iapData = AddTransaction(item);
            _controller.InitiatePurchase(item);

			return true;
        }

        /// <summary> Called when a purchase completes.
        /// If the return value is PurchaseProcessingResult.Pending, this function will be called again with the same PurchaseEventArgs the next time the app starts. </summary>
        public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e) {
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.storeSpecificId);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);
			// When a purchase is replayed at startup, no record exists yet, and AddTransaction
			// creates one here.
			var iapData = AddTransaction(e.purchasedProduct);
            if (iapData == null) {
                return PurchaseProcessingResult.Pending;
            }
            // A record that is already Verifying has a server request outstanding; answering
            // Pending avoids a second request and leaves the store transaction open.
            if (iapData.status == IAPStatus.Verifying) {
                return PurchaseProcessingResult.Pending;
            }
            // These two calls move the status to Purchased and then to Verifying, storing the
            // transaction id and the payload on the way.
            iapData.CompleteTransaction(e.purchasedProduct);
            iapData.VerifyTransaction(e.purchasedProduct);
            // iOS receipts go straight to the server, while Google Play receipts are first checked
            // by the local validator. On any other store neither branch runs, and the purchase
            // stays Pending with the record in the Verifying state.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                IAPValidating(iapData);
            } else if (m_IsGooglePlayStoreSelected) {
                try {
					// Validate throws IAPSecurityException for a receipt that fails the local
					// check, which skips the server request.
					IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                    Debug.Log("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result) {
                        Debug.Log(productReceipt.productID);
                        Debug.Log(productReceipt.purchaseDate);
                        Debug.Log(productReceipt.transactionID);
                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google) {
                            Debug.Log(google.purchaseState);
                            Debug.Log(google.purchaseToken);
                        }

                        UnityChannelReceipt unity = productReceipt as UnityChannelReceipt;
                        if (null != unity) {
                            Debug.Log(unity.productID);
                            Debug.Log(unity.purchaseDate);
                            Debug.Log(unity.transactionID);
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple) {
                            Debug.Log(apple.originalTransactionIdentifier);
                            Debug.Log(apple.subscriptionExpirationDate);
                            Debug.Log(apple.cancellationDate);
                            Debug.Log(apple.quantity);
                        }
                    }

                    IAPValidating(iapData);
                    
                    // The product is authentic and the user should be granted access.
                } catch (IAPSecurityException ex) {
                    // A receipt that fails validation ends with Complete, which tells Unity IAP to
                    // close the transaction without any server request.
                    Debug.Log("Invalid receipt, not unlocking content. " + ex);
                    // The receipt has failed validation!
                    // Perhaps the user should be alerted, and no content access granted.
                    return PurchaseProcessingResult.Complete;
                }
            }



            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchase data.

            return PurchaseProcessingResult.Pending;
        }


        /// <summary>
        /// Sends the record's data to the pay module; the transactionId parameter is what
        /// IAPValidatingHandler later uses to find the record again.
        /// </summary>
        private void IAPValidating (IAPData data) {
            WebSocketRequest request = new WebSocketRequest(WebSocketModulePay, "iapValidating", IAPValidatingHandler);
            request.SetParams("productId", data.productId);
			request.SetParams("transactionId", data.transactionID);
            request.SetParams("storeProductId", data.storeProductID);
			request.SetParams("price", data.price);
			request.SetParams("currency", data.currency);
            request.SetParams("receiptData", data.receipt);

            if (m_IsGooglePlayStoreSelected) {
                // Any store other than Google Play, iOS included, is reported as appstore.
                request.SetParams("storeType", IAPStoreType.googleplay);
            } else {
                request.SetParams("storeType", IAPStoreType.appstore);
            }


			// No generic error popup is shown; failures are reported by IAPValidatingHandler
			// itself.
			request.PopupType = ErrorPopupType.None;
			request.RequestStart();
        }

        private void IAPValidatingHandler (HTTPRequest request, HTTPMessage response) {
            string transactionId = request.Params.stringValue("transactionId");
            IAPData iapData = GetIAPDataByTransactionID(transactionId);
            var product = GetProduct(iapData.storeProductID);
            // VERIFIED_IAP is handled like NoError, so a transaction the server has already seen
            // is still settled here.
            if (response.ErrorCode == ServerErrorCode.NoError || response.ErrorCode == ServerErrorCode.VERIFIED_IAP) {
                // 验证成功
				var data = response.Data.toDictionary();
				var changeObject = data.dictionaryValue("changeObject");
				if (changeObject != null) {
					// The changed objects from the reply are applied before the status is checked,
					// so they are applied even when status is not 0.
					ObjectDataHandler.Instance.SetObjects(changeObject);
					// 服务器状态，0成功，1失败
					// 已经验证过的也认为成功
					
				}

                int status = data.intValue("status");
                // Server status 0 grants the product, and any other value marks the record
                // VerifyFailed. In both cases RemoveTransaction then confirms the purchase with
                // the store and drops the record.
                if (status == 0) {
                    iapData.VerifySuccess();
                    UpdatePurchasedContent(iapData);
                } else {
                    iapData.VerifyFailed();
                }
                RemoveTransaction(iapData);
            } else {
                // Any other error code leaves the purchase unconfirmed and the record in _iapDatas
                // with status Unknown. A later ProcessPurchase for it therefore runs verification
                // again instead of taking the Verifying shortcut.
                iapData.VerifyUnkown();
                // 未知错误
                SendFeeback(response.ErrorCode.toInt(), string.Empty);
                ShopProductData productData = ShopDataHandler.Instance.GetProductData(product.definition.id.toInt());
                // The failure notification carries the shop product, with the server error code
                // under the key serverErrorCode.
                NotificationCenter.Default.Post(IAPNotification.PurchaseFailed, productData, new Dictionary<string, object> { {"serverErrorCode", response.ErrorCode} });
            }
        }

        private void UpdatePurchasedContent (IAPData iapData) {
            ShopProductData productData = ShopDataHandler.Instance.GetProductData(iapData.productId.toInt());      
            // BuyProductNotification carries the shop product data, looked up from the numeric
            // product id, as its third argument.
            NotificationCenter.Default.Post("BuyProductNotification", null, productData);
		}

		/// <summary>
		/// Returns the open record for this store product id, or creates and stores a new one.
		/// </summary>
		private IAPData AddTransaction(Product product) {
			IAPData iapData = GetIAPDataByStoreProductID(product.definition.storeSpecificId);
			if (iapData == null) {
				iapData = AddIAPData(product);
			}

            return iapData;
        }

        private void RemoveTransaction (IAPData iapData) {
            // Only a definite server result confirms the store transaction; records in any other
            // state are left in place.
            if (iapData.status == IAPStatus.Verified || iapData.status == IAPStatus.VerifyFailed) {
                Product product = GetProduct(iapData.storeProductID);
                _controller.ConfirmPendingPurchase (product);
				RemoveIAPData(iapData);
            }
        }

        private IAPData AddIAPData (Product product) {
            IAPData iapData = new IAPData(product);
            _iapDatas.Add(iapData);
            return iapData;
        }

        private void RemoveIAPData (IAPData iapData) {
            if (_iapDatas.Contains(iapData)) {
                _iapDatas.Remove(iapData);
            }
        }
        /// <summary> Called when Unity IAP encounters an unrecoverable initialization error.
        ///
        /// Note that this will not be called if Internet is unavailable; Unity IAP will attempt initialization until it becomes available.
        /// No purchases are available until this method is called. </summary>
        /// <param name="error"> The initialization error. </param>
        public void OnInitializeFailed (InitializationFailureReason error) {
            Debug.LogWarning("Billing failed to initialize!");
            switch (error) {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogWarning("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    // Ask the user if billing is disabled in device settings.
                    Debug.LogWarning("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    // Developer configuration error; check product metadata.
                    Debug.LogWarning("No products available for purchase!");
                    break;
            }
        }

        /// <summary> Called when a purchase fails. </summary>
        public void OnPurchaseFailed (Product item, PurchaseFailureReason r) {
            // A user cancellation is not logged as a warning, but it still clears the record and
            // posts PurchaseFailed like any other failure.
            if (r != PurchaseFailureReason.UserCancelled) {
                string message = string.Format("Purchase failed: {0}, Purchase Failure Reason: {1}", item.definition.storeSpecificId, r);
                Debug.LogWarning(message);
            }

			// Removing the record lets PurchaseProduct start this product again; a null lookup
			// result is not in the list, so RemoveIAPData then does nothing.
			IAPData iapData = GetIAPDataByStoreProductID(item.definition.storeSpecificId);
			RemoveIAPData(iapData);
            ShopProductData productData = ShopDataHandler.Instance.GetProductData(item.definition.id.toInt());
          
		    // The store failure reason is passed under apiErrorCode, separate from the
		    // serverErrorCode key used for server failures.
		    NotificationCenter.Default.Post(IAPNotification.PurchaseFailed, productData, new Dictionary<string, object> { {"apiErrorCode", r} });
        }

        private void OnDeferred (Product item) {
            Debug.Log("Purchase deferred: " + item.definition.storeSpecificId);
        }

        /// <summary>
        /// Builds a localized subject, an apology message, and a feedback line with the app
        /// version, message and error code, then passes them to SendMail.
        /// </summary>
        private void SendFeeback (int errorCode, string errorMsg) {
            string subject = string.Format(Common.LocalizedStringForKey("{0} purchase feedback", true), Common.LocalizedStringForKey("AppName", true));
            string message = Common.LocalizedStringForKey("sorry, purchase met some problem, try it later or contact support@gamestudio.example", true);
            string feedback = string.Format(Common.LocalizedStringForKey("version:{0}, errorMsg:{1}, errorCode:{2}", true), Application.version, errorMsg, errorCode);
            this.SendMail(subject, message, feedback, Common.LocalizedStringForKey("OkTitle", true), Common.LocalizedStringForKey("CancelTitle", true), Common.LocalizedStringForKey("OkTitle", true));
        }

        /// <summary>
        /// Packs the texts and extra localized labels into one dictionary, serializes it to JSON
        /// and writes it to the log.
        /// </summary>
        public void SendMail (string subject, string message, string feedback, string okTitle, string cancelTitle, string confirmTitle) {
            var dictionary = new Dictionary<string, object> {
                { "subject", subject },
                { "message", message },
                { "feedback", feedback },
                { "okTitle", okTitle },
                { "cancelTitle", cancelTitle },
                { "confirmTitle", confirmTitle },
                { "CancelEmail", Common.LocalizedStringForKey("CancelEmail", true)},
                { "SaveEmail", Common.LocalizedStringForKey("SaveEmail", true)},
                { "Thank you", Common.LocalizedStringForKey("Thank you", true)},
                { "FailEmail", Common.LocalizedStringForKey("FailEmail", true)},
            };
            string emailMessage = JsonParse.SerializeObject(dictionary);

            Debug.Log(emailMessage);
        }
        #endregion
    }
}
