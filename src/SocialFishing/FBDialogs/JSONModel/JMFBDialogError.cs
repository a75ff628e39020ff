/*
 * Holds the error_message and optional error_code read from a dialog error JSON object.
 */
using log4net;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBDialogs.JSONModel
{
    public class JMFBDialogError
    {
        public string error_message;
        public int? error_code;

        /// <summary>
        /// Used for the parse-failure fallback; error_code stays null.
        /// </summary>
        public JMFBDialogError()
        {
            this.error_message = string.Empty;
        }

        public JMFBDialogError(JObject obj)
        {
            this.error_message = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "error_message"));
            JValue error_code = JsonClassHelper.GetJToken<JValue>(obj, "error_code");
            // null marks an absent code, which BaseFBDialogError reports as ErrorCodeIsEmpty.
            if (error_code != null)
            {
                this.error_code = JsonClassHelper.ReadInteger(error_code);
            }
            else
            {
                this.error_code = null;
            }
        }
    }
}
