/*
 * Starts a purchase of the described product through the Android store bridge. It waits for one of
 * four callbacks, for success, cancel, failure or pending. Each callback records its status and
 * ends the wait.
 */
using System.Collections;

namespace SocialFishing.StoreKit
{
	public class PurchaseProductRoutine : BaseRoutineWithResult<PurchaseProductRoutine.StoreKitPurchaseStatus>
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(PurchaseProductRoutine));

		public enum StoreKitPurchaseStatus
		{
			Unknown,
			Success,
			Cancelled,
			Failed,
			Pending,
		}

		/// <summary>
		/// This is Unknown, the enum's first member, both before Run and until a callback fires.
		/// Run resets it on each call.
		/// </summary>
		private StoreKitPurchaseStatus m_result;
		private PurchaseDescription m_purchaseDescription;

		public PurchaseProductRoutine(PurchaseDescription purchaseDescription)
		{
			this.m_purchaseDescription = purchaseDescription;
		}

		override public IEnumerator Run()
		{
			LOG.Info("PurchaseProductRoutine");
			bool answerReceived = false;
			this.m_result = StoreKitPurchaseStatus.Unknown;
			StoreKitAndroid.Shared().PurchaseProduct(this.m_purchaseDescription,
				() => {
					LOG.Info("PurchaseProduct succeed");
					this.m_result = StoreKitPurchaseStatus.Success;
					answerReceived = true;
				},
				() =>
				{
					LOG.Info("PurchaseProduct cancelled");
					this.m_result = StoreKitPurchaseStatus.Cancelled;
					answerReceived = true;
				},
				() =>
				{
					LOG.Info("PurchaseProduct failed");
					this.m_result = StoreKitPurchaseStatus.Failed;
					answerReceived = true;
				},
				() =>
				{
					LOG.Info("PurchaseProduct pending");
					this.m_result = StoreKitPurchaseStatus.Pending;
					answerReceived = true;
				}
			);

			// Exactly which status is kept depends on the first callback that sets answerReceived,
			// since the loop exits on the next frame.
			while (!answerReceived)
			{
				yield return null;
			}
		}

		override public StoreKitPurchaseStatus GetResult()
		{
			return this.m_result;
		}
	}
}
