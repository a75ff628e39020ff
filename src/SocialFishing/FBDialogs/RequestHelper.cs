/*
 * Shows the request dialog with the fixed template name request.friend; postedCallback gets the
 * request id, the recipient ids and their first names.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.FBDialogs;

namespace SocialFishing.FBDialogs
{
    public class RequestHelper
    {
        public RequestHelper()
        {
        }

        public static void RequestNewFriends(string[] excludeIds, Action<string, System.Collections.IList/*<string>*/, System.Collections.IList/*<string>*/> postedCallback, Action canceledCallback, Action<string> failedCallback)
        {
            FBRequestDialog.ShowRequestDialog("request.friend", excludeIds, postedCallback, canceledCallback, failedCallback);
        }
    }

}
