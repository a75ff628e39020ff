/*
 * A fake IStoreKit that answers from the catalog after DelayedRoutineManager delays and keeps
 * purchases in an in-memory pending list. It looks products up by their Apple product ID. A
 * purchase adds a transaction with a random ID; FinalizePurchaseTransaction later finds and
 * removes it; GetPendingTransactions returns the list at once, with no delay. The single instance
 * is created on first Shared call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SocialFishing;
using System.Linq;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.StoreKit
{
	public class StoreKitStub : IStoreKit
	{
		private static ILog LOG = LogManager.GetLogger(typeof(StoreKitStub));
		private static StoreKitStub _instance = null;
        private List<PurchaseTransaction> m_pendingTransactions;

		private StoreKitStub()
		{
            m_pendingTransactions = new List<PurchaseTransaction>();
		}

		public static StoreKitStub Shared()
		{
			if(_instance == null)
			{
				_instance = new StoreKitStub();
			}
			return _instance;
		}

		public void CanMakePayments(Action<bool> resultHandler)
		{
			// Always reports that payments are possible, after a delay of 1000.
			DelayedRoutineManager.GetInstance().RunDelayed(() =>
            {
				resultHandler(true);
			}, 1000);
		}

        public void RequestProductDescriptions(PurchaseProduct[] products, Action<PurchaseDescription[]> productDesciptionsCallback)
		{
			LOG.Debug("RequestProductDescriptions");
            List<PurchaseDescription> productDescriptions = new List<PurchaseDescription>();
			foreach (var product in products)
			{
                // A product missing from the catalog adds null, so the count assert below still
                // holds.
                productDescriptions.Add(GetPurchaseDescriptionByID(product.XmlModel.AppleId.ProductId));
			}
			IxleNor.Debug.Assert(products.Length == productDescriptions.Count);
			DelayedRoutineManager.GetInstance().RunDelayed(() =>
			{
                productDesciptionsCallback(productDescriptions.ToArray());
			}, 1000);
		}

        public void PurchaseProduct(PurchaseDescription purchaseDescription, Action purchasedCallback, Action cancelledCallback, Action failedCallback, Action pendingCallback)
		{
			LOG.Debug("PurchaseProduct: " + (string)purchaseDescription.ProductId);
			DelayedRoutineManager.GetInstance().RunDelayed(() =>
            {
                // Fixed at 0, so only the purchased path runs; the other cases run only if this
                // value is changed.
                int purchaseResult = 0;
                switch (purchaseResult)
                {
                case 0:
					// Range(0, 1000) on ints gives 0 to 999, so two purchases can share an ID;
					// Find in FinalizePurchaseTransaction takes the first match.
					m_pendingTransactions.Add(new PurchaseTransaction((string)purchaseDescription.ProductId, UnityEngine.Random.Range(0, 1000).ToString()));
					purchasedCallback();
                    break;
                case 1:
					cancelledCallback();
                    break;
			    case 2:
					DelayedRoutineManager.GetInstance().RunDelayed(()=>{
						// Adds a fixed transaction 5000 later, after pendingCallback has already
						// run.
						m_pendingTransactions.Add(new PurchaseTransaction("com.fenviria.fishingparadise.50goldfish", "123"));
					}, 5000);
					pendingCallback();
                    break;
			    default:
					failedCallback();
                    break;
			    }
			}, 1000);
		}

        public void FinalizePurchaseTransaction(PurchaseTransaction transaction, Action resultHandler)
		{
			LOG.Debug("FinalizePurchaseTransaction: " + transaction);
			DelayedRoutineManager.GetInstance().RunDelayed(() =>
            {
				// Matches on TransactionId after a delay of 10000. If nothing matches the assert
				// fires, and Remove(null) removes nothing before resultHandler still runs.
				PurchaseTransaction transactionInPending = m_pendingTransactions.Find(obj => obj.TransactionId.Equals(transaction.TransactionId));
				IxleNor.Debug.Assert(transactionInPending != null);
				m_pendingTransactions.Remove(transactionInPending);
                resultHandler();
			}, 10000);
		}

        public void GetPendingTransactions(Action<PurchaseTransaction[]> resultHandler)
		{
            // ToArray returns a snapshot, so later adds or removes don't change the array handed
            // out.
            resultHandler(m_pendingTransactions.ToArray());
		}

        public Reward GetProductById(object id)
		{
            // The description's Product is the Reward passed in by GetPurchaseDescriptionByID.
            return GetPurchaseDescriptionByID((string)id).Product;
		}

		public string GetProductLabelById(object id)
		{
            return GetPurchaseEntryByID((string)id).XmlModel.Title;
        }

        private PurchaseDescription GetPurchaseDescriptionByID(string id)
		{
            PurchaseProduct purchaseProduct = GetPurchaseEntryByID(id);
            if(purchaseProduct != null)
			{
                // The fake price is "$" plus Money minus 0.1f; for example, Money 1 gives "$0.9".
                return new PurchaseDescription(purchaseProduct.Reward, ("$" + (purchaseProduct.Reward.XmlModel.Money - 0.1f).ToString()), id);
			}
			return null;
		}
		
        private PurchaseProduct GetPurchaseEntryByID(string id)
		{
            foreach (var purchaseProduct in CatalogManager.Shared.PurchaseProductsManager.GetAllProducts())
			{
                if (purchaseProduct.XmlModel.AppleId.ProductId.Equals(id))
				{
                    return purchaseProduct;
				}
			}
			return null;
		}
	}
}
