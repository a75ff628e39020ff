/*
 * Holds one user's record: user id, user name, a float result and a timestamp, all stored in a raw
 * JMRecord. The timestamp goes through a UPCachedDateTime wrapper over the raw field.
 */
using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPRecord
    {
        private UPCachedDateTime m_cachedTimeStamp;

        public UPRecord(JMRecord recordRaw)
        {
            RecordRaw = recordRaw;
            // The lambdas read the RecordRaw property when they run, so the wrapper follows
            // whatever RecordRaw holds.
            m_cachedTimeStamp = new UPCachedDateTime(() => RecordRaw.timestamp, x => RecordRaw.timestamp = x,
                "m_propertyRaw.timestamp");
        }

        /// <summary>
        /// Builds a new raw record and fills it through the property setters.
        /// </summary>
        public UPRecord(string userId, string userName, float result, DateTime timestamp)
        {
            // Must come before the wrapper and the setters, which all write into RecordRaw.
            RecordRaw = new JMRecord();
            m_cachedTimeStamp = new UPCachedDateTime(() => RecordRaw.timestamp, x => RecordRaw.timestamp = x,
                "m_propertyRaw.timestamp");

            UserId = userId;
            UserName = userName;
            Result = result;
            // Goes through the wrapper into RecordRaw.timestamp.
            TimeStamp = timestamp;
        }

        public JMRecord RecordRaw { get; private set; }

        public string UserId
        {
            get { return RecordRaw.user_id; }
            set { RecordRaw.user_id = value; }
        }

        public string UserName
        {
            get { return RecordRaw.user_name; }
            set { RecordRaw.user_name = value; }
        }

        public float Result
        {
            get { return RecordRaw.result; }
            set { RecordRaw.result = value; }
        }

        public DateTime TimeStamp
        {
            get { return m_cachedTimeStamp.Value; }
            set { m_cachedTimeStamp.Value = value; }
        }

        public override string ToString()
        {
            return string.Format("[UPRecord: RecordRaw={0}, UserId={1}, UserName={2}, Result={3}, TimeStamp={4}]",
                RecordRaw, UserId, UserName, Result, TimeStamp);
        }
    }
}
