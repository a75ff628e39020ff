// Stand-in for the Google billing plugin's SkuDetails: a product the store offers, with its price text.
public class SkuDetails
{
	public string productId;
	public string price;
}
