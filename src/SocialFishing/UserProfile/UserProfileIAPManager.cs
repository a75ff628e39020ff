/*
 * Marks Facebook payment transactions as completed in the profile so each is recorded only once.
 * For a new id it appends the id, subscribes one-shot handlers to the manager's save-success and
 * save-failure events, and saves. Whichever event fires first unsubscribes both handlers and calls
 * resultHandler.
 */
using System;
using System.Linq;

using log4net;

namespace SocialFishing.UserProfile
{
	public class UserProfileIAPManager
	{
		
		private static readonly ILog LOG = LogManager.GetLogger(typeof(UserProfileIAPManager));

		public UserProfileIAPManager (UserProfileManager manager)
		{
			
		}

		public UPProfile Profile{ get; set; }

		public bool IsTransactionCompleted(string transactionId)
		{
			return Profile.CompletedFBTransactions.Contains (transactionId);
		}

		public void MarkTransactionAsCompleted(string transactionId, Action resultHandler)
		{
			// For an id already recorded, only an error is logged and resultHandler is never
			// called.
			if (IsTransactionCompleted(transactionId))
			{
				LOG.ErrorFormat("Transaction {0} is been trying to mark as complated twice", transactionId);
			}
			else
			{
				// The delegates are declared first so the releaseCallbacks closure can unsubscribe
				// the exact instances assigned below.
				Action<SocialFishing.UserSession.USUpdateProfileResult> successCallbackPointer = null;
				Action<SocialFishing.UserSession.USUpdateProfileError> failedCallbackPointer = null;
				Action releaseCallbacks = new Action(() => {
					UserProfileManager.GetInstance().ProfileUpdateSucceded -= successCallbackPointer;
					UserProfileManager.GetInstance().ProfileUpdateFailed   -= failedCallbackPointer;
				});
				// Exported callbacks
				successCallbackPointer = (SocialFishing.UserSession.USUpdateProfileResult obj) => {
					releaseCallbacks();
					resultHandler();
				};
				failedCallbackPointer = (SocialFishing.UserSession.USUpdateProfileError obj) => {
					releaseCallbacks();
					resultHandler();
				};
				// Begin callback
				UserProfileManager.GetInstance().BeginUpdate();
				Profile.ProfileRaw.completed_fb_transactions.Add(transactionId);
				// The handlers are attached before UpdateProfile, so a result raised during the
				// save still reaches them.
				UserProfileManager.GetInstance().ProfileUpdateSucceded += successCallbackPointer;
				UserProfileManager.GetInstance().ProfileUpdateFailed   += failedCallbackPointer;
				UserProfileManager.GetInstance().UpdateProfile();
				UserProfileManager.GetInstance().EndUpdate();			
			}
		}
	}
}
