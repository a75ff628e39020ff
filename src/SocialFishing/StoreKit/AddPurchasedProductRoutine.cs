/*
 * Wraps the user profile manager's add-purchased-product request as a coroutine that waits for an
 * outcome and reports it as a status. Run installs the handlers and subscribes to the session's
 * lost-connection event. It then sends the request and yields once per frame until success,
 * failure or lost connection sets the result and the answer flag. Whichever outcome arrives first
 * clears every handler, so any later ones do nothing. GetResult returns Unknown until Run has
 * finished waiting.
 */
using UnityEngine;
using System.Collections;
using System;
using SocialFishing.Catalog;
using log4net;

namespace SocialFishing.StoreKit
{
    public class AddPurchasedProductRoutine : BaseRoutineWithResult<AddPurchasedProductRoutine.AddPurchasedProductStatus>
    {
        private AddPurchasedProductStatus m_result;
        private SocialFishing.Catalog.Reward m_product;
        private string m_productLabel;
        //---------------------------------------------------
        // Service
        //---------------------------------------------------
        private bool AnswerReceived;
        /// <summary>
        /// The manager's callbacks go through these fields rather than calling the handlers
        /// directly. Nulling the fields in ClearHandlers therefore turns a late success or failure
        /// answer into a no-op.
        /// </summary>
        private Action m_routineSuccessAction;
        private Action m_routineFailedAction;
        //---------------------------------------------------

        private static readonly ILog LOG = LogManager.GetLogger(typeof(AddPurchasedProductRoutine));

        //---------------------------------------------------
        // Public Methods
        //---------------------------------------------------

        public enum AddPurchasedProductStatus
        {
            /// <summary>
            /// Held while no answer has arrived yet.
            /// </summary>
            Unknown,
            Success,
            Failed,
            LostConnection
        };
        //---------------------------------------------------
        public AddPurchasedProductRoutine(SocialFishing.Catalog.Reward product, string productLabel)
        {
            m_product = product;
            m_productLabel = productLabel;
            m_result = AddPurchasedProductStatus.Unknown;
        }

        //---------------------------------------------------
        // BaseRoutine implementation
        //---------------------------------------------------
        public override IEnumerator Run()
        {
            LOG.Info("AddPurchasedProductRoutine");
            // Handlers are installed before the request is sent, so an answer raised during the
            // AddPurchasedProduct call itself is still caught.
            SetHandlers();
            AnswerReceived = false;
            // Resetting here means a second run cannot report the previous outcome before its own
            // answer arrives.
            m_result = AddPurchasedProductStatus.Unknown;
            GameObjectGameSingleton<UserProfileManager>.GetInstance().AddPurchasedProduct(m_product, m_productLabel,
                () =>
                {
                    if (m_routineSuccessAction != null)
                    {
                        m_routineSuccessAction();
                    }
                },
                () =>
                {
                    if (m_routineFailedAction != null)
                    {
                        m_routineFailedAction();
                    }
                });
            // There is no timeout, so the coroutine ends only when one of the three handlers sets
            // the flag.
            while (!AnswerReceived)
            {
                yield return null;
            }
        }

        public override AddPurchasedProductStatus GetResult()
        {
            return m_result;
        }

        //---------------------------------------------------
        // Service Methods
        //---------------------------------------------------
        private void SetHandlers()
        {
            m_routineSuccessAction = OnRoutineSuccess;
            m_routineFailedAction = OnRoutineFailed;
            GameObjectGameSingleton<UserSessionManager>.GetInstance().LostConnectionEvent += OnLostConnection;
        }

        /// <summary>
        /// Each outcome handler calls this before setting the result. Unsubscribing here stops a
        /// later lost-connection event from overwriting a result that has already been set.
        /// </summary>
        private void ClearHandlers()
        {
            m_routineSuccessAction = null;
            m_routineFailedAction = null;
            GameObjectGameSingleton<UserSessionManager>.GetInstance().LostConnectionEvent -= OnLostConnection;
        }

        private void OnRoutineSuccess()
        {
            LOG.Info("AddPurchasedProductRoutine success");
            ClearHandlers();
            m_result = AddPurchasedProductStatus.Success;
            AnswerReceived = true;
        }

        private void OnRoutineFailed()
        {
            LOG.Info("AddPurchasedProductRoutine failed");
            ClearHandlers();
            m_result = AddPurchasedProductStatus.Failed;
            AnswerReceived = true;
        }

        /// <summary>
        /// A dropped session counts as an answer and ends the wait, even though the request itself
        /// never replied.
        /// </summary>
        private void OnLostConnection()
        {
            LOG.Info("AddPurchasedProductRoutine lost connection");
            ClearHandlers();
            m_result = AddPurchasedProductStatus.LostConnection;
            AnswerReceived = true;
        }
    }
}
