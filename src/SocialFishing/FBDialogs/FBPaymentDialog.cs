/*
 * Opens a purchase dialog for a catalog product and turns the reply into a parsed result, a cancel
 * or a failure callback. ShowPaymentDialog builds the product URL from the server address and
 * catalog constants, attaches one-shot handlers to four scene manager dialog events, turns full
 * screen off and shows the dialog. Each handler first removes all four. FBPaymentResult parses the
 * JSON reply and maps its status text to an enum.
 */
using System;
using System.Collections.Generic;
using log4net;
using IxleNor;
using SocialFishing.Catalog;

namespace SocialFishing.FBDialogs
{    
    public class FBPaymentDialog
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(FBPaymentDialog));

        public static void ShowPaymentDialog(string productId, Action<FBPaymentResult> completedCallback, Action cancelledCallback, Action<string> failedCallback)
        {
            LOG.Debug("ShowPaymentDialog:" + productId);
            string serverUrl = Balancer.GetInstance().ApacheServerSSLPool.GetAddress();
            // The product URL is server/dirName/fileName, where fileName is the file-name template
            // formatted with productId as its only argument.
            string catalogPath = serverUrl + "/" + CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_items_dir_name") + "/";
            string fileNameTemplate = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_item_description_file_template");
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("action", "purchaseitem");
            eventParams.Add("product", catalogPath + string.Format(fileNameTemplate, productId));

            // Declared first so each closure captures the variables, which hold the handlers by
            // the time releaseEvents runs.
            Action releaseEvents = null;
            Action dialogCompletedEvent = null;
            Action<string> dialogCompletedWithUrlEvent = null;
            Action dialogDidNotCompleteEvent = null;
            Action<string> dialogFailedEvent = null;
            releaseEvents = () =>
            {
                FacebookManager.CurrentSceneManager().dialogCompletedEvent -= dialogCompletedEvent;
                FacebookManager.CurrentSceneManager().dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEvent;
                FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent -= dialogDidNotCompleteEvent;
                FacebookManager.CurrentSceneManager().dialogFailedEvent -= dialogFailedEvent;
            };
            // A completion without a URL carries no result, so it is logged as an error and
            // reported as a cancel.
            dialogCompletedEvent = () =>
            {
                LOG.Error("Buy dialog UNEXPECTEDLY receives dialogCompletedEvent");
                releaseEvents();
                cancelledCallback();
            };
            dialogCompletedWithUrlEvent = (string jsonResult) =>
            {
                LOG.Info("Buy dialog receives dialogCompletedWithUrlEvent: " + jsonResult);
                releaseEvents();
                // Handlers are released before parsing, so an unparsable result still ends the
                // subscription and goes to failedCallback.
                FBPaymentResult buyResult = FBPaymentResult.ParseJson(jsonResult);
                if (buyResult == null)
                {
                    failedCallback("Buy dialog result can not be parsed");
                }
                else
                {
                    completedCallback(buyResult);
                }
            };
            dialogDidNotCompleteEvent = () =>
            {
                LOG.Info("Buy dialog receives dialogDidNotCompleteEvent");
                releaseEvents();
                cancelledCallback();
            };
            dialogFailedEvent = (string error) =>
            {
                LOG.Info("Buy dialog receives dialogFailedEvent: " + error);
                releaseEvents();
                // These are case-insensitive substring checks. Any error containing "cancel"
                // counts as a user cancel. The two trade restriction texts are only logged as
                // warnings, but they still go to failedCallback.
                if (error.ToLower().Contains("cancel"))
                {
                    cancelledCallback();
                }
                else
                {
                    if (error.ToLower().Contains("user is from a trade restricted country") ||
                        error.ToLower().Contains("not allowed by the trade restrictions"))
                    {
                        LOG.Warn("Buy dialog failed: " + error);
                    }
                    else
                    {
                        LOG.Error("Buy dialog failed: " + error);
                    }
                    failedCallback(error);
                }
            };
            // Subscribed before showDialog so no reply arrives without a handler.
            FacebookManager.CurrentSceneManager().dialogCompletedEvent += dialogCompletedEvent;
            FacebookManager.CurrentSceneManager().dialogCompletedWithUrlEvent += dialogCompletedWithUrlEvent;
            FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent += dialogDidNotCompleteEvent;
            FacebookManager.CurrentSceneManager().dialogFailedEvent += dialogFailedEvent;
            if (FullScreenHelper.GetInstance().IsFullScreen)
            {
                // Unlike the feed and request dialogs, this sets full screen off directly instead
                // of toggling it.
                FullScreenHelper.GetInstance().SetFullScreenOff();
            }
            FBCommonBinding.Shared().showDialog("pay", eventParams);
        }
    }

    public class FBPaymentResult
    {
        /// <summary>
        /// Exposed publicly; payment_id and quantity are reachable only through it.
        /// </summary>
        public SocialFishing.FBDialogs.JSONModel.JMFBPaymentResult JMModel;

        private FBPaymentResult(SocialFishing.FBDialogs.JSONModel.JMFBPaymentResult json)
        {
            this.JMModel = json;
        }

        public enum FBDialogStatus
        {
            Initiated,
            Completed,
            Failed,
            Unknown
        }

        private static readonly ILog LOG = LogManager.GetLogger(typeof(FBPaymentResult));

        /// <summary>
        /// Returns null rather than throwing when the text fails to parse or its fields can't be
        /// read, which the dialog handler treats as a failure.
        /// </summary>
        public static FBPaymentResult ParseJson(string json)
        {
            Newtonsoft.Json.Linq.JObject jobj = null;
            try
            {
                jobj = Newtonsoft.Json.Linq.JObject.Parse(json);
                if (jobj != null)
                {
                    return new FBPaymentResult(new SocialFishing.FBDialogs.JSONModel.JMFBPaymentResult(jobj));
                }
            }
            catch (Newtonsoft.Json.JsonReaderException ex)
            {
                LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, ex);
            }
            catch (InvalidCastException ex)
            {
                LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, ex);
            }
            return null;
        }

        public FBDialogStatus Status
        {
            get
            {
                // Case-sensitive match, so "Completed" or any other text maps to Unknown.
                if (JMModel.status.Equals("initiated"))
                {
                    return FBDialogStatus.Initiated;
                }
                if (JMModel.status.Equals("completed"))
                {
                    return FBDialogStatus.Completed;
                }
                if (JMModel.status.Equals("failed"))
                {
                    return FBDialogStatus.Failed;
                }
                return FBDialogStatus.Unknown;
            }
        }

        public override string ToString()
        {
            // For example 12345/Completed/1.
            return JMModel.payment_id + "/" + Status + "/" + JMModel.quantity;
        }
    }
}
