// Stand-in for the Amazon IAP plugin's AmazonIAP calls; the answers come through AmazonIAPManager.
using UnityEngine;

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] items)
	{
		AmazonIAPManager manager = findManager();
		if (manager != null)
			manager.answerItemDataRequest();
	}

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager manager = findManager();
		if (manager != null)
			manager.answerPurchaseRequest(sku);
	}

	/// <summary>As with the native plugin, an answer with no manager in the scene reaches no one.</summary>
	private static AmazonIAPManager findManager()
	{
		AmazonIAPManager manager = (AmazonIAPManager)Object.FindObjectOfType(typeof(AmazonIAPManager));
		if (manager == null)
			Debug.Log("AmazonIAP: no AmazonIAPManager in the scene, the answer is lost");
		return manager;
	}
}
