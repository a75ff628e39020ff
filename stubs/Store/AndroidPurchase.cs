// Stand-in for the Google billing plugin's AndroidPurchase: a purchase the store made.
public class AndroidPurchase
{
	public string productId;
	public string purchaseToken;
}
