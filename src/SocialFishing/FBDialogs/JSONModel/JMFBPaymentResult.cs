/*
 * Holds status, payment_id and quantity read from a payment result JSON object through
 * JsonClassHelper.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBDialogs.JSONModel
{
    public class JMFBPaymentResult
    {
        public string status;
        public long payment_id;
        public string quantity;

        /// <summary>
        /// The parameterless constructor leaves all fields at their defaults.
        /// </summary>
        public JMFBPaymentResult()
        {
        }

        public JMFBPaymentResult(JObject obj)
        {
            this.status = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "status"));
            // payment_id is read as a long, while quantity stays text.
            this.payment_id = JsonClassHelper.ReadLong(JsonClassHelper.GetJToken<JValue>(obj, "payment_id"));
            this.quantity = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "quantity"));
        }
    }
}
