/*
 * Implements IStoreKit on top of the Amazon in-app purchase plugin. Each request subscribes
 * one-shot handlers to AmazonIAPManager events, calls the plugin, and on the first reply
 * unsubscribes both handlers before invoking the caller's callback. Successful purchases are kept
 * in AmazonPendingTransactionsStore by receipt token until FinalizePurchaseTransaction removes
 * them, and GetPendingTransactions lists what is still stored. CanMakePayments must run first,
 * since GetPendingTransactions asserts on the flag it sets.
 */
using System;
using IxleNor;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.StoreKit
{
	public class StoreKitAmazon : IStoreKit
	{
	    private StoreKitAmazon()
		{}

		static ILog LOG = LogManager.GetLogger(typeof(StoreKitAmazon));

		static StoreKitAmazon _instance = null;

		/// <summary>
		/// Created lazily on the first call and reused afterwards.
		/// </summary>
		static public StoreKitAmazon Shared()
		{
			if (_instance == null)
				_instance = new StoreKitAmazon();
			return _instance;
		}

		bool? m_canMakePayments = null;
		public void CanMakePayments(Action<bool> resultHandler)
		{
			LOG.Debug("CanMakePayments");
			// return it now because there's no way to call native code to ask device for payments capability
			m_canMakePayments = true;
			LOG.Debug("CanMakePayments: " + m_canMakePayments);
			resultHandler(m_canMakePayments.Value);
		}

		public void RequestProductDescriptions(PurchaseProduct[] products, Action<PurchaseDescription[]> productDesciptionsCallback)
		{
			LOG.Debug("RequestProductDescriptions");
			System.Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEventPointer = null;
			System.Action itemDataRequestFailedEventPointer = null;
			// The handler variables are declared null first so this lambda and the handlers can
			// refer to them; clearing both subscriptions before calling back keeps a later event
			// from reaching this request's callback again.
			System.Action clearCallbacks = () =>
			{
				//Clear subscribtions
				GameObjectGameSingleton<AmazonIAPManager>.GetInstance().itemDataRequestFinishedEvent -= itemDataRequestFinishedEventPointer;
				GameObjectGameSingleton<AmazonIAPManager>.GetInstance().itemDataRequestFailedEvent -= itemDataRequestFailedEventPointer;
			};

			itemDataRequestFinishedEventPointer = (unavailableItems, items) =>
			{
				LOG.Debug("itemDataRequestFinishedEvent: " + items.Aggregate(string.Empty, (current, item) => {return current + ", " + item.sku;})); 
				if (unavailableItems.Count > 0)
				{
					LOG.Error("itemDataRequestFinishedEvent, unavailable items: " + string.Join(", ",unavailableItems.ToArray()));
				}
				clearCallbacks();
				// Each returned item becomes a PurchaseDescription with its catalog Reward, the
				// store price text and the sku as product id; unavailable skus are only logged and
				// left out.
				productDesciptionsCallback(items.ConvertAll((skProduct) => new PurchaseDescription(GetProductById(skProduct.sku), skProduct.price, skProduct.sku)).ToArray());
			};
			GameObjectGameSingleton<AmazonIAPManager>.GetInstance ().itemDataRequestFinishedEvent += itemDataRequestFinishedEventPointer;

			itemDataRequestFailedEventPointer = () =>
			{
				LOG.Error("itemDataRequestFailedEvent"); 
				clearCallbacks();
				// On failure the caller still gets a callback, with an empty array.
				productDesciptionsCallback(new PurchaseDescription[0]);
			};
			// Both handlers are subscribed before the plugin call so a quick reply is not missed;
			// the request sends each product's AndroidId product id, the same key
			// GetPurchaseEntryByID matches.
			GameObjectGameSingleton<AmazonIAPManager>.GetInstance().itemDataRequestFailedEvent += itemDataRequestFailedEventPointer;

			//	Call Plugin
			AmazonIAP.initiateItemDataRequest(System.Array.ConvertAll(products, product => product.XmlModel.AndroidId.ProductId));
		}

		public void PurchaseProduct(PurchaseDescription purchaseDescription, Action purchasedCallback, Action cancelledCallback, Action failedCallback, Action pendingCallback)
		{
			// ProductId is cast to string here and below, so it must hold a sku string like the
			// one RequestProductDescriptions stores.
			LOG.Debug("PurchaseProduct: " + (string)purchaseDescription.ProductId);
			System.Action<AmazonReceipt> purchaseSuccessfulEventPointer = null;
			System.Action<string> purchaseFailedEventPointer = null;

			System.Action clearCallbacks = () =>
			{
				//Clear subscribtions
				GameObjectGameSingleton<AmazonIAPManager>.GetInstance().purchaseSuccessfulEvent -= purchaseSuccessfulEventPointer;
				GameObjectGameSingleton<AmazonIAPManager>.GetInstance().purchaseFailedEvent -= purchaseFailedEventPointer;
			};

			purchaseSuccessfulEventPointer = (AmazonReceipt result) =>
			{
				LOG.Info(string.Format("PurchaseProduct MakePurchaseAction, token - {0}, sku - {1}", 
					result.token, result.sku));
				// The receipt is saved under its token before purchasedCallback runs, so
				// GetPendingTransactions returns it until it is finalized.
				AmazonPendingTransactionsStore.GetInstance().SaveTransaction(result.token, result);
				clearCallbacks();
				purchasedCallback();
			};

			purchaseFailedEventPointer = (string message) =>
			{
				LOG.Info("purchaseFailedEventPointer: " + message);
				clearCallbacks();
				// A purchase failure event is reported through cancelledCallback.
				cancelledCallback();
			};


			GameObjectGameSingleton<AmazonIAPManager>.GetInstance().purchaseSuccessfulEvent += purchaseSuccessfulEventPointer;
			GameObjectGameSingleton<AmazonIAPManager>.GetInstance().purchaseFailedEvent += purchaseFailedEventPointer;

			//	Call Plugin
			AmazonIAP.initiatePurchaseRequest((string)purchaseDescription.ProductId);
		}

		public void FinalizePurchaseTransaction(PurchaseTransaction transaction, Action resultHandler)
		{
			LOG.Debug(string.Format("FinalizePurchaseTransaction, token - {0}, sku - {1}", 
				transaction.TransactionId, transaction.ProductId));
			// The cast expects TransactionId to be an AmazonReceipt, as GetPendingTransactions
			// builds it; resultHandler is called whether or not the token was still stored.
			AmazonReceipt amazonTransaction = ((AmazonReceipt)transaction.TransactionId);
			if (AmazonPendingTransactionsStore.GetInstance().IsTransactionSaved(amazonTransaction.token))
			{
				AmazonPendingTransactionsStore.GetInstance().RemoveTransaction(amazonTransaction.token);
			}
			else
			{
				LOG.Error("Trying to finalize not saved transaction. It seems a logic error.");
			}

			resultHandler();
		}

		public void GetPendingTransactions(Action<PurchaseTransaction[]> resultHandler)
		{
			Debug.Assert(m_canMakePayments != null && m_canMakePayments == true, "StoreKit has not been initilized.");
			// Every stored receipt becomes a PurchaseTransaction with its sku as product id and
			// the receipt itself as transaction id.
			resultHandler(AmazonPendingTransactionsStore.GetInstance()
				.GetSavedTransactions()
				.ConvertAll((AmazonReceipt amazonTransaction) => 
					new PurchaseTransaction(amazonTransaction.sku, amazonTransaction)).ToArray());
		}

		public Reward GetProductById(object id)
		{
			return GetPurchaseEntryByID(id).Reward;
		}

		public string GetProductLabelById(object id)
		{
			return GetPurchaseEntryByID(id).XmlModel.Title;
		}

		/// <summary>
		/// Linear scan over the catalog comparing AndroidId product ids with Equals; the first
		/// match is returned, and an unknown id triggers the assertion and returns null.
		/// </summary>
		PurchaseProduct GetPurchaseEntryByID(object id)
		{
			foreach (PurchaseProduct product in CatalogManager.Shared.PurchaseProductsManager.GetAllProducts())
			{
				if(product.XmlModel.AndroidId.ProductId.Equals(id))
					return product;
			}
			Debug.Assert(false, "Requested unknown amazon product id: " + id.ToString());
			return null;
		}
	}
}
