/*
 * Shows an app request dialog from a catalog request template and, after the user sends it, looks
 * up each recipient's first name before reporting. The routine subscribes one-shot handlers to
 * four scene manager events. A completed request releases them, fetches names one at a time, and
 * passes the request id, recipient ids and names to postedCallback. A completion with a URL is
 * reported as a cancel.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using IxleNor;
using log4net;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

using System.Linq;

namespace SocialFishing.FBDialogs
{    
    public class FBRequestDialog
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(FBRequestDialog));

        private static void ShowRequestDialogRoutine(
            string message,
            string[] excludeIds,
            Action<string, System.Collections.IList, System.Collections.IList> postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            LOG.Info("ShowRequestDialogRoutine, message: " + message);
            // Fetches one first_name; on a Graph error it passes an empty string so the caller's
            // sequence still advances.
            Action<string, Action<string>> userNameRequestingAction = (string userId, Action<string> handler) =>
            {
                FBRequestsHelper.instance.RequestProfileFields(userId, new string[]{"first_name"}, (Dictionary<string, object> resultTable) =>
                {
                    // Assumes first_name is in the result table; the Dictionary indexer throws if
                    // it isn't.
                    string name = (string)resultTable["first_name"];
                    LOG.InfoFormat("Name for fb user: {0}, is {1}", userId, name);
                    handler(name);
                }, delegate (GraphRequestError error) 
                {
                    LOG.WarnFormat("Can not request name for user: {0}, error - {1}", userId, error.ToString());
                    handler(string.Empty);
                });
            };
            // Chains lookups one at a time. i and userNames are captured, and each reply appends a
            // name, advances i and calls requestAction again until i reaches the end. Names line
            // up with ids, and an empty array calls handler at once with no names.
            Action<string[], Action<string[]>> userNamesRequestingAction = (string[] userIds, Action<string[]> handler) =>
            {
                Action requestAction = null;
                System.Collections.Generic.List<string> userNames = new System.Collections.Generic.List<string>();
                int i = 0;
                requestAction = () =>
                {
                    if (i == userIds.Length)
                    {
                        handler(userNames.ToArray());
                    }
                    else
                    {
                        string userId = userIds[i];
                        userNameRequestingAction(userId, (string userName) =>
                        {
                            LOG.InfoFormat("Name for fb user: {0}, is {1}", userId, userName);
                            userNames.Add(userName);
                            i++;
                            requestAction();
                        });
                    }
                };
                requestAction();
            };
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("message", message);
            eventParams.Add("show_error", "true");
            eventParams.Add("exclude_ids", excludeIds);

            Action<string, string[]> dialogCompletedEvent = null;
            Action dialogDidNotCompleteEvent = null;
            Action<string> dialogFailedEvent = null;
            Action<string> dialogDidCompleteWithUrl = null;
            // The handler variables are declared null above so this closure removes the instances
            // assigned below.
            Action releaseEvents = () =>
            {
                // Completion arrives on requestCompletedEvent, carrying the request id and
                // recipient ids, rather than on dialogCompletedEvent.
                FacebookManager.CurrentSceneManager().requestCompletedEvent -= dialogCompletedEvent;
                FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent -= dialogDidNotCompleteEvent;
                FacebookManager.CurrentSceneManager().dialogFailedEvent -= dialogFailedEvent;
                FacebookManager.CurrentSceneManager().dialogCompletedWithUrlEvent -= dialogDidCompleteWithUrl;
            };
            dialogCompletedEvent = (string id, string[] recipients) =>
            {
                LOG.Info("ShowRequestDialogRoutine, dialogCompletedEvent");
                releaseEvents();
                // postedCallback runs only after every name lookup finishes; the string arrays
                // satisfy the IList parameters.
                userNamesRequestingAction(recipients, (string[] names) =>
                {
                    postedCallback(id, recipients, names);
                });
            };
            dialogDidNotCompleteEvent = () =>
            {
                LOG.Info("ShowRequestDialogRoutine, dialogDidNotCompleteEvent");
                releaseEvents();
                canceledCallback();
            };
            // A URL completion is reported as a cancel, the same as dialogDidNotCompleteEvent.
            dialogDidCompleteWithUrl = (string url) =>
            {
                LOG.Info("ShowRequestDialogRoutine, dialogDidCompleteWithUrl");
                releaseEvents();
                canceledCallback();
            };
            dialogFailedEvent = (string error) =>
            {
                LOG.Info("ShowRequestDialogRoutine, dialogFailedEvent: " + error);
                releaseEvents();
                failedCallback(error);
            };
            // Subscribed before showDialog so the outcome can't arrive before the handlers.
            FacebookManager.CurrentSceneManager().requestCompletedEvent += dialogCompletedEvent;
            FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent += dialogDidNotCompleteEvent;
            FacebookManager.CurrentSceneManager().dialogFailedEvent += dialogFailedEvent;
            FacebookManager.CurrentSceneManager().dialogCompletedWithUrlEvent += dialogDidCompleteWithUrl;
            // Full screen is toggled only when it is on, so the dialog opens windowed.
            if (FullScreenHelper.GetInstance().IsFullScreen)
            {
                FullScreenHelper.GetInstance().ToggleFullScreen();
            }
            FBCommonBinding.Shared().showDialog("apprequests", eventParams);
        }

        public static void ShowRequestDialog(
            string templateName,
            string[] excludeIds,
            Action<string, System.Collections.IList, System.Collections.IList> postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            // Only the template's Message is used.
            RequestTemplate template = CatalogManager.Shared.RequestTemplatesManager.GetRequestTemplate(templateName);
            ShowRequestDialogRoutine(template.Message, excludeIds, postedCallback, canceledCallback, failedCallback);
        }
        
    }
}
