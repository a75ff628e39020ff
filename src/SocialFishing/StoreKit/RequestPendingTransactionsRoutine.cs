/*
 * Retrieves the store's pending purchase transactions through the Android bridge and keeps them as
 * a list once the callback fires. It waits one frame at a time until then.
 */
using System.Collections;
using System.Collections.Generic;

namespace SocialFishing.StoreKit
{
	public class RequestPendingTransactionsRoutine : BaseRoutineWithResult<PurchaseTransaction[]>
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(RequestPendingTransactionsRoutine));

		private List<PurchaseTransaction> m_result;

		override public IEnumerator Run()
		{
			LOG.Info("RequestPendingTransactionsRoutine");
			bool answerReceived = false;
			StoreKitAndroid.Shared().GetPendingTransactions(
				(PurchaseTransaction[] transactions) => {
					LOG.InfoFormat("RequestPendingTransactionsRoutine completed, count == {0}", transactions.Length);
					this.m_result = IxleNor.ContainerHelper.CreateList<PurchaseTransaction>(transactions);
					answerReceived = true;
				}
			);

			while (!answerReceived)
			{
				yield return null;
			}
		}

		/// <summary>
		/// m_result stays null until the callback, so read this only after Run finishes. Each call
		/// returns a new array copied from the list.
		/// </summary>
		override public PurchaseTransaction[] GetResult()
		{
			return this.m_result.ToArray();
		}
	}
}
