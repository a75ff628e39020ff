/*
 * Applies a purchased reward to the user's server profile and checks it by fetching the profile
 * again. It retries until it succeeds, the connection is lost or the timeout passes. Each pass
 * notes the local money, then runs AddPurchasedProductRoutine and GetProfileFromServerRoutine in
 * turn as coroutines on the surrogate MonoBehaviour. It then compares the server money with the
 * noted value plus the product's money. On a mismatch or a failed request, DecreaseMoney removes
 * the product locally before the next pass.
 */
using System.Collections;
using SocialFishing.Catalog;

namespace SocialFishing.StoreKit
{
	public class ApplyPurchasedProductRoutine : BaseComplexRoutineWithResult<ApplyPurchasedProductRoutine.ApplyPurchasedProductStatus>
	{
		public enum ApplyPurchasedProductStatus
		{
			Unknown,
			Success,
			Failed,
		}

		private ApplyPurchasedProductStatus m_result;
		private Reward m_product;
		private string m_productLabel;
		/// <summary>
		/// The limit is in seconds, measured against UnityEngine.Time.time.
		/// </summary>
		private float m_timeout;

		public ApplyPurchasedProductRoutine(UnityEngine.MonoBehaviour surrogateMonobehaviour, Reward product, string productLabel, float timeout)
			: base(surrogateMonobehaviour)
		{
			this.m_product = product;
			this.m_productLabel = productLabel;
			this.m_result = ApplyPurchasedProductStatus.Unknown;
			this.m_timeout = timeout;
			this.IsTimeout = false;
		}

		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(ApplyPurchasedProductRoutine));

		/// <summary>
		/// True only when the loop ended because the time ran out while the result was still
		/// Unknown.
		/// </summary>
		public bool IsTimeout { get; private set; }

		override public IEnumerator Run()
		{
			LOG.Info("ApplyPurchasedProductRoutine");
			// Reset here so the same instance can be run again.
			this.IsTimeout = false;
			this.m_result = ApplyPurchasedProductStatus.Unknown;

			float startTime = UnityEngine.Time.time;
			do
			{
				// Taken before the add. DecreaseMoney expects local money to have grown by exactly
				// the product's Money since this value was read.
				int initialShinersCount = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Money;

				AddPurchasedProductRoutine addPurchasedProductRoutine = new AddPurchasedProductRoutine(this.m_product, this.m_productLabel);
				// Created before the add even though it runs only when the add succeeds. When the
				// add fails, its result stays Unknown, so the status checks below match only the
				// add's outcome.
				GetProfileFromServerRoutine getProfileFromServerRoutine = new GetProfileFromServerRoutine();

				yield return m_surrogateMonobehaviour.StartCoroutine(addPurchasedProductRoutine.Run());

				if (addPurchasedProductRoutine.GetResult() == AddPurchasedProductRoutine.AddPurchasedProductStatus.Success)
				{
					yield return m_surrogateMonobehaviour.StartCoroutine(getProfileFromServerRoutine.Run());
					if (getProfileFromServerRoutine.GetResult() == GetProfileFromServerRoutine.GetProfileFromServerStatus.Success)
					{
						// For example, if the initial money is 100 and the product gives 50, the
						// server profile must report exactly 150.
						if (initialShinersCount + this.m_product.XmlModel.Money == getProfileFromServerRoutine.GetResultProfile().Profile.Money)
						{
							LOG.Info("ApplyPurchasedProductRoutine success");
							this.m_result = ApplyPurchasedProductStatus.Success;
						}
						else
						{
							LOG.Error("ApplyPurchasedProductRoutine error, money amount is different and request will be repeated.");
							this.DecreaseMoney(initialShinersCount);
						}
					}
					else if (getProfileFromServerRoutine.GetResult() == GetProfileFromServerRoutine.GetProfileFromServerStatus.Unknown)
					{
						IxleNor.Debug.Assert(false, "Unexpected GetProfileFromServerRoutine status: " + getProfileFromServerRoutine.GetResult());
					}
				}

				// A lost connection sets Failed, which ends the loop at once.
				if (addPurchasedProductRoutine.GetResult() == AddPurchasedProductRoutine.AddPurchasedProductStatus.LostConnection ||
					getProfileFromServerRoutine.GetResult() == GetProfileFromServerRoutine.GetProfileFromServerStatus.LostConnection)
				{
					LOG.Warn("ApplyPurchasedProductRoutine error, lost connection during applying money");
					this.DecreaseMoney(initialShinersCount);
					this.m_result = ApplyPurchasedProductStatus.Failed;
				}

				// A failure leaves the result Unknown, so the loop repeats while time remains.
				if (addPurchasedProductRoutine.GetResult() == AddPurchasedProductRoutine.AddPurchasedProductStatus.Failed ||
					getProfileFromServerRoutine.GetResult() == GetProfileFromServerRoutine.GetProfileFromServerStatus.Failed)
				{
					LOG.Warn("ApplyPurchasedProductRoutine error, requests have been failed and will be repeated.");
					this.DecreaseMoney(initialShinersCount);
				}

				if (addPurchasedProductRoutine.GetResult() == AddPurchasedProductRoutine.AddPurchasedProductStatus.Unknown)
				{
					IxleNor.Debug.Assert(false, "Unexpected AddPurchasedProductRoutine status: " + addPurchasedProductRoutine.GetResult());
				}
			} while (UnityEngine.Time.time - startTime < this.m_timeout && this.m_result == ApplyPurchasedProductStatus.Unknown);

			// The check comes after the loop, so at least one pass always runs, even with a zero
			// timeout.
			if (UnityEngine.Time.time - startTime >= this.m_timeout && this.m_result == ApplyPurchasedProductStatus.Unknown)
			{
				LOG.Warn("ApplyPurchasedProductRoutine error, timeout");
				this.m_result = ApplyPurchasedProductStatus.Failed;
				this.IsTimeout = true;
			}
		}

		/// <summary>
		/// The product is removed only when current local money minus the product's money equals
		/// the earlier value. For example, with 100 before and 50 for the product, local money must
		/// be 150. Otherwise it only logs an error.
		/// </summary>
		private void DecreaseMoney(int initialShinersCount)
		{
			if (initialShinersCount != GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Money - this.m_product.XmlModel.Money)
			{
				LOG.Error("initialShinersCount has been changed during processing purchasing transaction. it means a logic error.");
			}
			else
			{
				GameObjectGameSingleton<UserProfileManager>.GetInstance().RemovePurchasedProduct(this.m_product);
			}
		}

		override public ApplyPurchasedProductStatus GetResult()
		{
			return this.m_result;
		}
	}
}
