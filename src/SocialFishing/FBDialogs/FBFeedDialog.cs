/*
 * Shows a feed post dialog built from a catalog post template and reports the outcome through one
 * of three callbacks. The public overloads look up the template and format its description with up
 * to four values. The private routine fills the dialog parameters from config files and the
 * template, subscribes handlers to the scene manager's dialog events, leaves full screen and opens
 * the dialog. Whichever handler fires first unsubscribes all three, so each call reports once.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using IxleNor;
using log4net;

namespace SocialFishing.FBDialogs
{
    public class FBFeedDialog
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(FBFeedDialog));

        private static void ShowFeedDialog(
            string name,
            string caption,
            string description,
            Dictionary<string, string> properties,
            string pictureUrl,
            Action postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            LOG.Info("ShowFeedDialog, name: " + name);
            ConfigReader fbConfigReader = new ConfigReader("_Configs/facebook");
            ConfigReader serverConfigReader = new ConfigReader("_Configs/server");
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("name", name);
            eventParams.Add("show_error", "true");
            eventParams.Add("description", description);
            eventParams.Add("caption", caption);
            // fb_url and fb_redirect are concatenated as is, with no separator added; the picture
            // address on the next line is joined the same way.
            eventParams.Add("link", fbConfigReader.GetValue("fb_url") + fbConfigReader.GetValue("fb_redirect"));
            eventParams.Add("picture", string.Format("{0}{1}{2}", Balancer.GetInstance().ApacheServerSSLPool.GetAddress(), serverConfigReader.GetValue("fb_wall_images_path"), pictureUrl));
            // properties is left out of the dialog parameters entirely when null.
            if (properties != null)
            {
                eventParams.Add("properties", properties);
            }
            // Declared null first so the releaseEvents closure captures the variables; by the time
            // it runs they hold the handlers assigned below, and -= removes exactly those.
            Action dialogCompletedEvent = null;
            Action dialogDidNotCompleteEvent = null;
            Action<string> dialogFailedEvent = null;
            Action releaseEvents = () =>
            {
                FacebookManager.CurrentSceneManager().dialogCompletedEvent -= dialogCompletedEvent;
                FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent -= dialogDidNotCompleteEvent;
                FacebookManager.CurrentSceneManager().dialogFailedEvent -= dialogFailedEvent;
            };
            // Each handler unsubscribes before calling back, so later dialog events don't reach
            // this caller; the callbacks are invoked without null checks and must be supplied.
            dialogCompletedEvent = () =>
            {
                LOG.Info("ShowFeedDialog, dialogCompletedEvent");
                releaseEvents();
                postedCallback();
            };
            dialogDidNotCompleteEvent = () =>
            {
                LOG.Info("ShowFeedDialog, dialogDidNotCompleteEvent");
                releaseEvents();
                canceledCallback();
            };
            dialogFailedEvent = (string error) =>
            {
                LOG.Info("ShowFeedDialog, dialogFailedEvent: " + error);
                releaseEvents();
                failedCallback(error);
            };
            // Subscribed before showDialog so the outcome can't arrive before a handler is in
            // place.
            FacebookManager.CurrentSceneManager().dialogCompletedEvent += dialogCompletedEvent;
            FacebookManager.CurrentSceneManager().dialogDidNotCompleteEvent += dialogDidNotCompleteEvent;
            FacebookManager.CurrentSceneManager().dialogFailedEvent += dialogFailedEvent;
            // Full screen is toggled only when active, since toggling otherwise would switch it
            // on.
            if (FullScreenHelper.GetInstance().IsFullScreen)
            {
                FullScreenHelper.GetInstance().ToggleFullScreen();
            }
            FBCommonBinding.Shared().showDialog("feed", eventParams);
        }

        public static void ShowFeedDialog(
            string templateName,
            Action postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            // The template description is passed unformatted, so any braces in it reach the dialog
            // literally.
            PostTemplate template = CatalogManager.Shared.PostTemplatesManager.GetPostTemplate(templateName);
            ShowFeedDialog(template.Name, template.Caption, template.Description, null, template.Image, postedCallback, canceledCallback, failedCallback);
        }

        public static void ShowFeedDialog<TDescription>(
            string templateName,
            TDescription description,
            Dictionary<string, string> properties,
            Action postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            PostTemplate template = CatalogManager.Shared.PostTemplatesManager.GetPostTemplate(templateName);
            // string.Format fills {0} in the description, so "Caught {0}" with "a pike" gives
            // "Caught a pike"; a placeholder beyond {0} throws FormatException.
            ShowFeedDialog(
                template.Name,
                template.Caption,
                string.Format(template.Description, description), properties, template.Image, postedCallback, canceledCallback, failedCallback);
        }

        public static void ShowFeedDialog<TDescription1, TDescription2>(
            string templateName,
            TDescription1 description1,
            TDescription2 description2,
            Dictionary<string, string> properties,
            Action postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            PostTemplate template = CatalogManager.Shared.PostTemplatesManager.GetPostTemplate(templateName);
            // Same as above, filling {0} and {1}.
            ShowFeedDialog(
                template.Name,
                template.Caption,
                string.Format(template.Description, description1, description2), properties, template.Image, postedCallback, canceledCallback, failedCallback);
        }

        public static void ShowFeedDialog<TDescription1, TDescription2, TDescription3, TDescription4>(
            string templateName,
            TDescription1 description1,
            TDescription2 description2,
            TDescription3 description3,
            TDescription4 description4,
            Action postedCallback,
            Action canceledCallback,
            Action<string> failedCallback)
        {
            PostTemplate template = CatalogManager.Shared.PostTemplatesManager.GetPostTemplate(templateName);
            // Four values fill {0} to {3}; this overload never sends properties.
            ShowFeedDialog(
                template.Name,
                template.Caption,
                string.Format(template.Description, description1, description2, description3, description4), null, template.Image, postedCallback, canceledCallback, failedCallback);
        }

    }
}
