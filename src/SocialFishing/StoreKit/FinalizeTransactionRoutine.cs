/*
 * Finalizes the given purchase transaction through the Android store bridge. It waits, one frame
 * per yield, until the completion callback fires, and has no result.
 */
using System.Collections;

namespace SocialFishing.StoreKit
{
	public class FinalizeTransactionRoutine : BaseRoutine
	{
		private PurchaseTransaction m_transaction;

		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(FinalizeTransactionRoutine));

		public FinalizeTransactionRoutine(PurchaseTransaction transaction)
		{
			this.m_transaction = transaction;
		}

		override public IEnumerator Run()
		{
			LOG.Info("FinalizeTransactionRoutine");
			// The lambda captures this local, so the callback and the wait loop share the same
			// flag.
			bool answerReceived = false;

			StoreKitAndroid.Shared().FinalizePurchaseTransaction(this.m_transaction, 
				() => {
					LOG.Info("FinalizeTransactionRoutine completed");

					answerReceived = true;
				});

			while (!answerReceived)
			{
				yield return null;
			}
		}
	}
}
