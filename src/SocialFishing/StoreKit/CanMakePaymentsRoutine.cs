/*
 * Asks the Android store bridge whether payments can be made and yields one frame at a time until
 * the callback arrives. GetResult stays false until then.
 */
using System.Collections;

namespace SocialFishing.StoreKit
{
	public class CanMakePaymentsRoutine : BaseRoutineWithResult<bool>
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(CanMakePaymentsRoutine));

		private bool m_result;

		override public IEnumerator Run()
		{
			LOG.Info("CanMakePaymentsRoutine");
			bool answerReceived = false;
			StoreKitAndroid.Shared().CanMakePayments(
				result => {
					LOG.InfoFormat("CanMakePaymentsRoutine completed, result == {0}", result);
					this.m_result = result;
					answerReceived = true;
				}
			);

			// There is no time limit; the wait lasts until the callback fires.
			while (!answerReceived)
			{
				yield return null;
			}
		}

		override public bool GetResult()
		{
			return this.m_result;
		}
	}
}
