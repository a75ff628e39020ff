/*
 * Groups an owner id with a list of JMMyRecord entries. The list is either built empty or read
 * from the JObject's "records" array.
 */
using System.Collections.Generic;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
    public class JMMyRecordsTable
    {
        public string owner_id;
        public List<JMMyRecord> records;

        /// <summary>
        /// Starts with an empty list so records can be added directly; owner_id stays null.
        /// </summary>
        public JMMyRecordsTable()
        {
            records = new List<JMMyRecord>();
        }

        public JMMyRecordsTable(Newtonsoft.Json.Linq.JObject obj)
        {
            owner_id = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "owner_id"));
            // The "records" array is read element by element with
            // ReadStronglyTypedObject<JMMyRecord>, and the result is turned into a List by
            // ContainerHelper.CreateList.
            records = ContainerHelper.CreateList<JMMyRecord>(JsonCSharpClassGenerator.JsonClassHelper.ReadArray<JMMyRecord>(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "records"), JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<JMMyRecord>, typeof(JMMyRecord[])));
        }
    }
}
