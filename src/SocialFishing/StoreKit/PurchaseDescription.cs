/*
 * Immutable pairing of a catalog reward with its store price text and a store product id kept as
 * object.
 */
namespace SocialFishing.StoreKit
{
	public class PurchaseDescription
	{
		public Catalog.Reward Product { get; private set; }

		public string Price { get; private set; }

		public object ProductId { get; private set; }

		public PurchaseDescription(Catalog.Reward product, string price, object productId)
		{
			Product = product;
			Price = price;
			ProductId = productId;
		}
	}
}
