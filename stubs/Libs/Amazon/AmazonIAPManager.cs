// Stand-in for the Amazon IAP plugin's AmazonIAPManager: the component that raises the store's answers.
// Billing stand-in: item data requests find no items, purchases fail, nothing is ever paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour
{
	public event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public event Action itemDataRequestFailedEvent;
	public event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public event Action<string> purchaseFailedEvent;

	/// <summary>Answers on a later frame, as the store does: no items found.</summary>
	public void answerItemDataRequest()
	{
		StartCoroutine(nextFrame(() =>
		{
			if (itemDataRequestFinishedEvent != null)
				itemDataRequestFinishedEvent(new List<string>(), new List<AmazonItem>());
		}));
	}

	/// <summary>Answers on a later frame, as the store does: the purchase failed.</summary>
	public void answerPurchaseRequest(string sku)
	{
		StartCoroutine(nextFrame(() =>
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent("purchase of " + sku + " failed: no store on this device");
		}));
	}

	private static IEnumerator nextFrame(Action answer)
	{
		yield return null;
		answer();
	}
}
