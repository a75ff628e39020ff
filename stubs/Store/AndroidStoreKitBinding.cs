// Stand-in for the Google billing plugin's AndroidStoreKitBinding: the calls into the store. Answers come
// through AndroidStoreKitManager.
// Billing stand-in: billing is present, products are listed without prices (no store to ask), and every
// purchase is cancelled, so nothing is ever paid. Only a test may set TestAnswersPaid; then a purchase
// succeeds and stays owned (reported by RestoreTransactions) until it is consumed.
using System;
using System.Collections.Generic;
using System.Linq;

public class AndroidStoreKitBinding
{
	/// <summary>Set only by tests: purchases answer paid.</summary>
	public static bool TestAnswersPaid = false;

	public static readonly AndroidStoreKitBinding SharedInstance = new AndroidStoreKitBinding();

	readonly List<AndroidPurchase> m_owned = new List<AndroidPurchase>();

	/// <summary>Purchases made and not consumed yet (for tests).</summary>
	public List<AndroidPurchase> OwnedPurchases { get { return m_owned.ToList(); } }

	public void RequestCanMakePayments()
	{
		AndroidStoreKitManager.GetInstance().RaiseSupported(true);
	}

	public void RequestProductData(string[] productIds)
	{
		AndroidStoreKitManager.GetInstance().RaiseItemDescriptions(
			productIds.Select(id => new SkuDetails { productId = id, price = string.Empty }).ToList());
	}

	public void MakePurchase(string productId)
	{
		if (!TestAnswersPaid)
		{
			AndroidStoreKitManager.GetInstance().RaisePurchaseCancelled();
			return;
		}
		AndroidPurchase purchase = new AndroidPurchase { productId = productId, purchaseToken = Guid.NewGuid().ToString() };
		m_owned.Add(purchase);
		AndroidStoreKitManager.GetInstance().RaisePurchased(purchase);
	}

	public void ConsumePurchase(AndroidPurchase purchase)
	{
		if (m_owned.RemoveAll(p => p.purchaseToken == purchase.purchaseToken) == 0)
		{
			AndroidStoreKitManager.GetInstance().RaiseConsumeFailed("Response: 8:Item not owned");
			return;
		}
		AndroidStoreKitManager.GetInstance().RaiseConsumed(purchase);
	}

	public List<AndroidPurchase> RestoreTransactions()
	{
		return m_owned.ToList();
	}
}
