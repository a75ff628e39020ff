/*
 * Immutable product id and transaction id pair, both typed object; the Amazon store kit puts the
 * sku and the whole receipt into them.
 */
namespace SocialFishing.StoreKit
{
	public class PurchaseTransaction
	{
		public object ProductId { get; private set; }

		public object TransactionId { get; private set; }

		public PurchaseTransaction(object productId, object transactionId)
		{
			ProductId = productId;
			TransactionId = transactionId;
		}

		public override string ToString()
		{
			return "ProductId: " + ProductId.ToString() + ", TransactionId: " + TransactionId.ToString();
		}
	}
}
