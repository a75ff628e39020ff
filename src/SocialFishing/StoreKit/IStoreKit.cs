using System;
using SocialFishing.Catalog;

namespace SocialFishing.StoreKit
{
	/// <summary>
	/// One store's side of a real-money purchase. Every request answers through its callback,
	/// possibly on a later frame.
	/// </summary>
	public interface IStoreKit
	{
		void CanMakePayments(Action<bool> resultHandler);

		/// <summary>
		/// Answers the products the store knows, with their prices; an empty array on failure.
		/// </summary>
		void RequestProductDescriptions(PurchaseProduct[] products, Action<PurchaseDescription[]> productDesciptionsCallback);

		/// <summary>
		/// Exactly one of the four callbacks is called. A purchased product stays pending in the
		/// store until FinalizePurchaseTransaction.
		/// </summary>
		void PurchaseProduct(PurchaseDescription purchaseDescription, Action purchasedCallback, Action cancelledCallback, Action failedCallback, Action pendingCallback);

		/// <summary>
		/// Consumes the transaction, so the store stops reporting it as pending.
		/// </summary>
		void FinalizePurchaseTransaction(PurchaseTransaction transaction, Action resultHandler);

		/// <summary>
		/// Purchases that were paid for and not finalized yet.
		/// </summary>
		void GetPendingTransactions(Action<PurchaseTransaction[]> resultHandler);

		Reward GetProductById(object id);

		string GetProductLabelById(object id);
	}
}
