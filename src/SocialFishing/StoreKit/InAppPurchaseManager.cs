using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SocialFishing.Catalog;
using UnityEngine;

namespace SocialFishing.StoreKit
{
	/// <summary>
	/// Runs the real-money purchase steps in order over the store of the device: payments allowed,
	/// prices, buy, then for every paid transaction credit the profile, confirm the balance with
	/// the server and only then consume it. A transaction not confirmed stays pending in the store
	/// and is finished the next time (FinishPendingTransactions, also run before products are
	/// offered). Applied transactions are remembered, so none is credited twice.
	/// </summary>
	public class InAppPurchaseManager : GameObjectGameSingleton<InAppPurchaseManager>
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(InAppPurchaseManager));

		private const float ProductDescriptionsTimeout = 30.0f;
		private const float ApplyProductTimeout = 60.0f;
		private const string AppliedTransactionsKey = "STOREKIT_APPLIED_TRANSACTIONS";

		private bool m_busy = false;

		public bool IsBusy { get { return m_busy; } }

		/// <summary>
		/// Fills the buy-money popup with the products the store offers; a click buys one.
		/// purchaseEnded gets the store's answer once the purchase is over (and, when paid,
		/// applied).
		/// </summary>
		public void FillBuyMoneyPopup(iGUISmartPrefab_BuyMoneyPopup popup, Action<PurchaseProductRoutine.StoreKitPurchaseStatus> purchaseEnded)
		{
			RequestProducts(descriptions =>
			{
				foreach (PurchaseDescription description in descriptions)
				{
					int count = description.Product.XmlModel.Money > 0 ? description.Product.XmlModel.Money : description.Product.XmlModel.Coins;
					popup.AddProduct(count, description.Price, description.ProductId, () => Purchase(description, purchaseEnded));
				}
			});
		}

		/// <summary>
		/// The store's descriptions of the catalog's products; none when payments are not allowed.
		/// </summary>
		public void RequestProducts(Action<PurchaseDescription[]> resultHandler)
		{
			StartCoroutine(RequestProductsRoutine(resultHandler));
		}

		/// <summary>
		/// Buys one product. Ignored (answers Unknown) while another purchase runs.
		/// </summary>
		public void Purchase(PurchaseDescription description, Action<PurchaseProductRoutine.StoreKitPurchaseStatus> resultHandler)
		{
			if (m_busy)
			{
				LOG.Warn("Purchase ignored: another purchase is running");
				resultHandler(PurchaseProductRoutine.StoreKitPurchaseStatus.Unknown);
				return;
			}
			StartCoroutine(PurchaseRoutine(description, resultHandler));
		}

		/// <summary>
		/// Applies and consumes what the store still reports as paid (run once signed in).
		/// </summary>
		public void FinishPendingTransactions(Action done)
		{
			StartCoroutine(FinishPendingTransactionsRoutine(done));
		}

		private IEnumerator RequestProductsRoutine(Action<PurchaseDescription[]> resultHandler)
		{
			CanMakePaymentsRoutine canMakePayments = new CanMakePaymentsRoutine();
			yield return StartCoroutine(canMakePayments.Run());
			if (!canMakePayments.GetResult())
			{
				LOG.Info("Payments are not allowed");
				resultHandler(new PurchaseDescription[0]);
				yield break;
			}

			RequestProductDescriptionsRoutine descriptions = new RequestProductDescriptionsRoutine(CatalogManager.Shared.PurchaseProductsManager.GetAllProducts(), ProductDescriptionsTimeout);
			yield return StartCoroutine(descriptions.Run());
			resultHandler(descriptions.GetResult());
		}

		private IEnumerator PurchaseRoutine(PurchaseDescription description, Action<PurchaseProductRoutine.StoreKitPurchaseStatus> resultHandler)
		{
			m_busy = true;
			PurchaseProductRoutine purchase = new PurchaseProductRoutine(description);
			yield return StartCoroutine(purchase.Run());
			LOG.Info("Purchase of " + description.ProductId + ": " + purchase.GetResult());

			// Only a purchase the store reports paid is credited, through the pending transactions.
			if (purchase.GetResult() == PurchaseProductRoutine.StoreKitPurchaseStatus.Success)
			{
				yield return StartCoroutine(ApplyPendingTransactions());
			}
			m_busy = false;
			resultHandler(purchase.GetResult());
		}

		private IEnumerator FinishPendingTransactionsRoutine(Action done)
		{
			if (!m_busy)
			{
				m_busy = true;
				CanMakePaymentsRoutine canMakePayments = new CanMakePaymentsRoutine();
				yield return StartCoroutine(canMakePayments.Run());
				if (canMakePayments.GetResult())
				{
					yield return StartCoroutine(ApplyPendingTransactions());
				}
				m_busy = false;
			}
			if (done != null)
			{
				done();
			}
		}

		private IEnumerator ApplyPendingTransactions()
		{
			RequestPendingTransactionsRoutine pending = new RequestPendingTransactionsRoutine();
			yield return StartCoroutine(pending.Run());

			IStoreKit store = StoreKitAndroid.Shared();
			foreach (PurchaseTransaction transaction in pending.GetResult())
			{
				string key = TransactionKey(transaction);
				if (!IsApplied(key))
				{
					ApplyPurchasedProductRoutine apply = new ApplyPurchasedProductRoutine(this, store.GetProductById(transaction.ProductId), store.GetProductLabelById(transaction.ProductId), ApplyProductTimeout);
					yield return StartCoroutine(apply.Run());
					if (apply.GetResult() != ApplyPurchasedProductRoutine.ApplyPurchasedProductStatus.Success)
					{
						// Not confirmed by the server: the credit was rolled back and the transaction
						// stays in the store until the next time.
						LOG.Warn("Transaction left pending: " + transaction);
						continue;
					}
					MarkApplied(key);
				}
				else
				{
					LOG.Warn("Transaction already applied, only consumed: " + transaction);
				}
				yield return StartCoroutine(new FinalizeTransactionRoutine(transaction).Run());
			}
		}

		/// <summary>
		/// The store's own id of the transaction: the purchase token.
		/// </summary>
		private static string TransactionKey(PurchaseTransaction transaction)
		{
			AndroidPurchase googlePurchase = transaction.TransactionId as AndroidPurchase;
			if (googlePurchase != null)
			{
				return googlePurchase.purchaseToken;
			}
			AmazonReceipt amazonReceipt = transaction.TransactionId as AmazonReceipt;
			if (amazonReceipt != null)
			{
				return amazonReceipt.token;
			}
			return transaction.ToString();
		}

		private static List<string> AppliedTransactions()
		{
			return PlayerPrefs.GetString(AppliedTransactionsKey, string.Empty).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		}

		private static bool IsApplied(string key)
		{
			return AppliedTransactions().Contains(key);
		}

		private static void MarkApplied(string key)
		{
			List<string> applied = AppliedTransactions();
			applied.Add(key);
			PlayerPrefs.SetString(AppliedTransactionsKey, string.Join("\n", applied.ToArray()));
			PlayerPrefs.Save();
		}
	}
}
