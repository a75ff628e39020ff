/*
 * Chooses the store kit once per run: the first Shared call picks the Amazon or Google
 * implementation from the device check, and later calls return that same instance.
 */
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.StoreKit
{
	public class StoreKitAndroid
	{
		public StoreKitAndroid()
		{}

		static ILog LOG = LogManager.GetLogger(typeof(StoreKitAndroid));

		static IStoreKit _instance = null;

		static public IStoreKit Shared()
		{
			if (_instance == null)
			{
			    if (AndroidNativeApp.Shared().IsAmazonDevice())
				{
					LOG.Info("Creating storekit binding for amazon");
					_instance = StoreKitAmazon.Shared();
				}
				else
				{
					LOG.Info("Creating storekit binding for google");
					_instance = StoreKitGoogle.Shared();
				}
			}
			return _instance;
		}
	}
}
