// Stand-in for the Amazon IAP plugin's AmazonReceipt (a purchase the store made).
public class AmazonReceipt
{
	public string token;
	public string sku;
}
