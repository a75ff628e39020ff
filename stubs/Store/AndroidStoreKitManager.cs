// Stand-in for the Google billing plugin's AndroidStoreKitManager: the object that raises the store's
// answers as events. AndroidStoreKitBinding, the stand-in's other half, raises them.
using System;
using System.Collections.Generic;

/// <summary>
/// One shared instance raises the store's answers through its internal Raise methods; no method
/// raises the init-failed, descriptions-failed or purchase-failed events, so those three never fire
/// here.
/// </summary>
public class AndroidStoreKitManager
{
	static readonly AndroidStoreKitManager s_instance = new AndroidStoreKitManager();

	public event Action<bool> IsAndroidIAPSupportedEvent;
	public event Action<string> IsAndroidIAPInitFailedEvent;
	public event Action<List<SkuDetails>> RequestPurchaseItemDescriptionsEvent;
	public event Action<string> RequestPurchaseItemDescriptionsFailedEvent;
	public event Action<AndroidPurchase> MakePurchaseEvent;
	public event Action MakePurchaseCancelledEvent;
	public event Action<string> MakePurchaseFailedEvent;
	public event Action<AndroidPurchase> ConsumePurchaseEvent;
	public event Action<string> ConsumePurchaseFailedEvent;

	public static AndroidStoreKitManager GetInstance() { return s_instance; }

	internal void RaiseSupported(bool supported) { if (IsAndroidIAPSupportedEvent != null) IsAndroidIAPSupportedEvent(supported); }
	internal void RaiseItemDescriptions(List<SkuDetails> items) { if (RequestPurchaseItemDescriptionsEvent != null) RequestPurchaseItemDescriptionsEvent(items); }
	internal void RaisePurchased(AndroidPurchase purchase) { if (MakePurchaseEvent != null) MakePurchaseEvent(purchase); }
	internal void RaisePurchaseCancelled() { if (MakePurchaseCancelledEvent != null) MakePurchaseCancelledEvent(); }
	internal void RaiseConsumed(AndroidPurchase purchase) { if (ConsumePurchaseEvent != null) ConsumePurchaseEvent(purchase); }
	internal void RaiseConsumeFailed(string error) { if (ConsumePurchaseFailedEvent != null) ConsumePurchaseFailedEvent(error); }
}
