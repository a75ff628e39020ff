// Stand-in for the Amazon IAP plugin's AmazonItem (a product the store offers).
public class AmazonItem
{
	public string sku;
	public string price;
}
