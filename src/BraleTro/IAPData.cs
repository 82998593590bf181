/*
 * Holds one in-app purchase's product ids and price, captured from the store Product when the
 * object is created. It also holds the receipt and a status that IAPManager moves through None,
 * Purchased and Verifying, then on to Verified, VerifyFailed or Unknown.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace BraleTro {
	public class IAPData {
		public IAPStatus status;
		public string productId;
		public string storeProductID;
		public string transactionID;
		public string receipt;
		public string priceString;
		public string currency;
        public decimal price;


        public IAPData(Product product) {
			status = IAPStatus.None;
			productId = product.definition.id;
			storeProductID = product.definition.storeSpecificId;
			priceString = product.metadata.localizedPriceString;
            currency = product.metadata.isoCurrencyCode;
            price = product.metadata.localizedPrice;
		}

		public void CompleteTransaction(Product product) {
			status = IAPStatus.Purchased;
		}

		public void VerifyTransaction(Product product) {
			transactionID = product.transactionID;
			// The store receipt is a JSON object; only its Payload field is kept, as the receipt
			// sent for server validation.
			Dictionary<string, object> customReceipt = JsonParse.DeserializeObject<Dictionary<string, object>>(product.receipt);
			receipt = DictionaryConvert.stringValue(customReceipt, "Payload");
			 
			status = IAPStatus.Verifying;
		}

		public void VerifySuccess() {
			status = IAPStatus.Verified;
		}

		public void VerifyFailed() {
			status = IAPStatus.VerifyFailed;
		}

		public void VerifyUnkown() {
			status = IAPStatus.Unknown;
		}


	}
}
