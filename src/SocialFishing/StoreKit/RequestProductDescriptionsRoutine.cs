/*
 * Requests store descriptions for a copy of the given products, waiting up to m_timeout seconds of
 * Time.time. The callback checks IsTimeout, so a reply that arrives after the timeout is dropped
 * and GetResult returns an empty array.
 */
using System.Collections;
using System.Collections.Generic;
using SocialFishing.Catalog;

namespace SocialFishing.StoreKit
{
	public class RequestProductDescriptionsRoutine : BaseRoutineWithResult<PurchaseDescription[]>
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(RequestProductDescriptionsRoutine));

		private List<PurchaseDescription> m_result;
		private PurchaseProduct[] m_products;
		private float m_timeout;

		public RequestProductDescriptionsRoutine(PurchaseProduct[] products, float timeout)
		{
			// The array is cloned so later changes to the caller's array cannot change what is
			// requested.
			this.m_products = (PurchaseProduct[])products.Clone();
			this.m_result = new List<PurchaseDescription>();
			this.m_timeout = timeout;
			this.IsTimeout = false;
		}

		public bool IsTimeout { get; private set; }

		override public IEnumerator Run()
		{
			LOG.Info("RequestProductDescriptionsRoutine");
			bool answerReceived = false;
			this.IsTimeout = false;

			// Cleared so a repeated Run starts from an empty result.
			this.m_result.Clear();

			StoreKitAndroid.Shared().RequestProductDescriptions(
				this.m_products,
				(PurchaseDescription[] productDescriptions) => {
					LOG.InfoFormat("RequestProductDescriptionsRoutine completed, count == {0}, IsTimeout == {1}", productDescriptions.Length, IsTimeout);
					if (!this.IsTimeout)
					{
						this.m_result.AddRange(productDescriptions);
						answerReceived = true;
					}
				}
			);

			// The clock starts after the request is sent, so a reply that comes back at once has
			// already set answerReceived before the loop first checks it.
			float startTime = UnityEngine.Time.time;
			while (!answerReceived && UnityEngine.Time.time - startTime < this.m_timeout)
			{
				yield return null;
			}

			if (UnityEngine.Time.time - startTime >= m_timeout)
			{
				this.IsTimeout = true;
			}
		}

		override public PurchaseDescription[] GetResult()
		{
			return this.m_result.ToArray();
		}
	}
}
