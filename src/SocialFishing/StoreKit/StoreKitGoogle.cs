/*
 * Implements IStoreKit for Android billing by calling AndroidStoreKitBinding and waiting for
 * replies on AndroidStoreKitManager events. Each async method first subscribes local lambdas, one
 * per possible reply, then sends the request; whichever reply comes first runs clearCallbacks to
 * unsubscribe all of that call's lambdas and then calls the caller's handler. Products are matched
 * by the Android product ID in the catalog's purchase products. A positive payment-support answer
 * is cached, and GetPendingTransactions asserts on that cache. The static counter in
 * FinalizePurchaseTransaction allows one retry of a failed consume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using IxleNor;
using log4net;

namespace SocialFishing.StoreKit
{
	public class StoreKitGoogle : IStoreKit
	{
		private static ILog LOG = LogManager.GetLogger(typeof(StoreKitGoogle));
		private static StoreKitGoogle _instance = null;

		/// <summary>
		/// Stays null until the store answers true; false answers are not cached, so the next call
		/// asks the store again.
		/// </summary>
		private bool? m_canMakePayments = null;
		/// <summary>
		/// Static, so it is shared by every FinalizePurchaseTransaction call. It is incremented
		/// before each consume request and reset to 0 on success or when retrying stops.
		/// </summary>
		private static int s_finalizePurchaseTransactionCounter = 0;

		private StoreKitGoogle()
		{
		}

		public static StoreKitGoogle Shared()
		{
			if(_instance == null)
			{
				_instance = new StoreKitGoogle();
			}
			return _instance;
		}

		public void CanMakePayments(Action<bool> resultHandler)
		{
			LOG.Debug("CanMakePayments");
			if(m_canMakePayments == null)
			{
				// Declared as null first so that clearCallbacks can refer to these variables; the
				// closure captures the variables, so it sees the lambdas assigned below.
				Action<bool> IsAndroidIAPSupportedAction = null;
				Action<string> IsAndroidIAPInitFailedAction = null;
				Action clearCallbacks = ()=>
				{
					AndroidStoreKitManager.GetInstance().IsAndroidIAPSupportedEvent -= IsAndroidIAPSupportedAction;
					AndroidStoreKitManager.GetInstance().IsAndroidIAPInitFailedEvent -= IsAndroidIAPInitFailedAction;
				};

				IsAndroidIAPSupportedAction = (bool result)=>
				{
					LOG.Debug("CanMakePayments IsAndroidIAPSupportedAction: "+result);
					clearCallbacks();
					if(result) {
						// Only true is cached; a false result reaches the handler but leaves the
						// cache null.
						m_canMakePayments = result;
					}
					resultHandler(result);
				};

				IsAndroidIAPInitFailedAction = (string message)=>
				{
					LOG.Debug("CanMakePayments IsAndroidIAPInitFailedAction: "+message);
					clearCallbacks();
					// An init failure reports false to the caller and caches nothing.
					resultHandler(false);
				};

				AndroidStoreKitManager.GetInstance().IsAndroidIAPSupportedEvent += IsAndroidIAPSupportedAction;
				AndroidStoreKitManager.GetInstance().IsAndroidIAPInitFailedEvent += IsAndroidIAPInitFailedAction;

				// The answer comes back through one of the two events subscribed above.
				AndroidStoreKitBinding.SharedInstance.RequestCanMakePayments();
			}
			else
			{
				LOG.Debug("StoreKitAndroid.canMakePayments: "+m_canMakePayments);
				resultHandler((bool)m_canMakePayments);
			}
		}

        public void RequestProductDescriptions(PurchaseProduct[] products, Action<PurchaseDescription[]> productDesciptionsCallback)
		{
			LOG.Debug("RequestProductDescriptions");
            Action<List<SkuDetails>> requestSuccededEventPointer = null;
			Action<string> requestFailedEventPointer = null;
			Action clearCallbacks = ()=>
			{
				AndroidStoreKitManager.GetInstance().RequestPurchaseItemDescriptionsEvent -= requestSuccededEventPointer;
				AndroidStoreKitManager.GetInstance().RequestPurchaseItemDescriptionsFailedEvent -= requestFailedEventPointer;
			};
			requestSuccededEventPointer = (List<SkuDetails> result)=>
			{
				// Builds the ID list by prefixing each ID with a comma, so products a and b log as
				// ", a, b".
				LOG.Debug("productListRequestSucceded: "+result.Aggregate(string.Empty, (string current, SkuDetails item) => current + ", " + item.productId));
				clearCallbacks();
                // Each SkuDetails becomes a PurchaseDescription holding the catalog reward found
                // by its product ID and the price string the store returned.
                productDesciptionsCallback(result.ConvertAll<PurchaseDescription>((SkuDetails skProduct) => new PurchaseDescription(GetProductById(skProduct.productId), skProduct.price, skProduct.productId) ).ToArray());
			};
			requestFailedEventPointer = (string error)=>
			{
				// The text is lowered before matching. Errors that contain either substring are
				// logged as warnings, and all others as errors; both paths report the same empty
				// result.
				if(error.ToLower().Contains("response: 6") || error.ToLower().Contains("response: -1001"))
				{
					LOG.Warn("productListRequestFailed: "+error);
				}
				else
				{
					LOG.Error("productListRequestFailed: "+error);
				}
				clearCallbacks();
                // A failure gives the caller an empty array, not null.
                productDesciptionsCallback(new PurchaseDescription[0]);
			};
			AndroidStoreKitManager.GetInstance().RequestPurchaseItemDescriptionsEvent += requestSuccededEventPointer;
			AndroidStoreKitManager.GetInstance().RequestPurchaseItemDescriptionsFailedEvent += requestFailedEventPointer;
            // The request uses the Android product ID of each catalog product, in the order given.
            AndroidStoreKitBinding.SharedInstance.RequestProductData(Array.ConvertAll(products, (PurchaseProduct product)=>product.XmlModel.AndroidId.ProductId));
		}

        public void PurchaseProduct(PurchaseDescription purchaseDescription, Action purchasedCallback, Action cancelledCallback, Action failedCallback, Action pendingCallback)
		{
			LOG.Debug("PurchaseProduct: " + (string)purchaseDescription.ProductId);
			Action<AndroidPurchase> MakePurchaseAction = null;
			Action MakePurchaseCancelledAction = null;
			Action<string> MakePurchaseFailedAction = null;

			Action clearCallbacks = ()=>
			{
				AndroidStoreKitManager.GetInstance().MakePurchaseEvent -= MakePurchaseAction;
				AndroidStoreKitManager.GetInstance().MakePurchaseCancelledEvent -= MakePurchaseCancelledAction;
				AndroidStoreKitManager.GetInstance().MakePurchaseFailedEvent -= MakePurchaseFailedAction;
			};

			MakePurchaseAction = (AndroidPurchase result)=>
			{
				LOG.Debug(string.Format("PurchaseProduct MakePurchaseAction, token - {0}, sku - {1}", result.purchaseToken, result.productId));
				clearCallbacks();
				// The AndroidPurchase is only logged here; the callback gets no arguments.
				purchasedCallback();
            };

			MakePurchaseCancelledAction = ()=>
			{
				LOG.Debug("PurchaseProduct MakePurchaseCancelledAction");
				clearCallbacks();
				cancelledCallback();
			};
			
			MakePurchaseFailedAction = (string message)=>
			{
				LOG.Debug("PurchaseProduct MakePurchaseFailedAction: "+message);
				clearCallbacks();
				failedCallback();
			};

			AndroidStoreKitManager.GetInstance().MakePurchaseEvent += MakePurchaseAction;
			AndroidStoreKitManager.GetInstance().MakePurchaseCancelledEvent += MakePurchaseCancelledAction;
			AndroidStoreKitManager.GetInstance().MakePurchaseFailedEvent += MakePurchaseFailedAction;

			AndroidStoreKitBinding.SharedInstance.MakePurchase((string)purchaseDescription.ProductId);
		}

        public void FinalizePurchaseTransaction(PurchaseTransaction transaction, Action resultHandler)
		{
			// TransactionId must hold an AndroidPurchase, as GetPendingTransactions builds it; any
			// other type throws InvalidCastException here and at the consume call.
			LOG.Debug(string.Format("FinalizePurchaseTransaction, token - {0}, sku - {1}", ((AndroidPurchase)transaction.TransactionId).purchaseToken, transaction.ProductId));
			Action<AndroidPurchase> ConsumePurchaseAction = null;
			Action<string> ConsumePurchaseFailedAction = null;
			Action clearCallbacks = ()=>
			{
				AndroidStoreKitManager.GetInstance().ConsumePurchaseEvent -= ConsumePurchaseAction;
				AndroidStoreKitManager.GetInstance().ConsumePurchaseFailedEvent -= ConsumePurchaseFailedAction;
			};

			ConsumePurchaseAction = (AndroidPurchase result)=>
			{
				LOG.Debug(string.Format("FinalizePurchaseTransaction ConsumePurchaseAction, token - {0}, sku - {1}", result.purchaseToken, result.productId));
				clearCallbacks();
				s_finalizePurchaseTransactionCounter = 0;
                resultHandler();
			};

			ConsumePurchaseFailedAction = (string message)=>
			{
				LOG.Error(string.Format("FinalizePurchaseTransaction ConsumePurchaseFailedAction, counter: {1}, message: {0} ", message, s_finalizePurchaseTransactionCounter));
				clearCallbacks();
				// Trace: the first call raises the counter to 1, so a failure retries. The retry
				// raises it to 2, so a second failure stops and resets it to 0. resultHandler is
				// called both on success and after the final failure, so the caller cannot tell
				// the two apart.
				if(s_finalizePurchaseTransactionCounter == 1)
				{
					LOG.Info("Repeating FinalizePurchaseTransaction");
                    FinalizePurchaseTransaction(transaction, resultHandler);
				}
				else
				{
					LOG.Info("Stopping repeating FinalizePurchaseTransaction");
					s_finalizePurchaseTransactionCounter = 0;
                    resultHandler();
				}
			};

			AndroidStoreKitManager.GetInstance().ConsumePurchaseEvent += ConsumePurchaseAction;
			AndroidStoreKitManager.GetInstance().ConsumePurchaseFailedEvent += ConsumePurchaseFailedAction;
			// The counter is raised after the handlers are subscribed and before the request goes
			// out, so the failure handler sees the count for this attempt.
			s_finalizePurchaseTransactionCounter++;
			AndroidStoreKitBinding.SharedInstance.ConsumePurchase((AndroidPurchase)transaction.TransactionId);
		}

        public void GetPendingTransactions(Action<PurchaseTransaction[]> resultHandler)
		{
			// Requires an earlier CanMakePayments call that got true.
			IxleNor.Debug.Assert(m_canMakePayments != null && ((bool)m_canMakePayments) == true, "StoreKit has not been initilized.");
		    // RestoreTransactions is read synchronously. Each AndroidPurchase is wrapped with its
		    // productId and stored whole as the TransactionId, which FinalizePurchaseTransaction
		    // casts back.
		    resultHandler(AndroidStoreKitBinding.SharedInstance.RestoreTransactions().ConvertAll(
		                skTransaction => new PurchaseTransaction(skTransaction.productId, skTransaction)
		                ).ToArray());
		}

        public Reward GetProductById(object id)
		{
            // Relies on the ID being in the catalog; on a miss the lookup asserts and returns
            // null.
            return GetPurchaseEntryByID(id).Reward;
		}
		
		public string GetProductLabelById(object id)
		{
            return GetPurchaseEntryByID(id).XmlModel.Title;
        }

		/// <summary>
		/// Scans the products in order and returns the first one whose Android product ID equals
		/// id; the string's Equals needs id to be a string with the same value.
		/// </summary>
		private PurchaseProduct GetPurchaseEntryByID(object id)
        {
            foreach (var purchaseProduct in CatalogManager.Shared.PurchaseProductsManager.GetAllProducts())
			{
                if (purchaseProduct.XmlModel.AndroidId.ProductId.Equals(id))
				{
                    return purchaseProduct;
				}
			}
			IxleNor.Debug.Assert(false, "Requested unknown amazon product id: " + id.ToString());
            return null;
		}
	}
}
