/*
 * Holds one record of the player's own at a building: building uid, float result, place, a
 * timestamp and a last time, all stored in a raw JMMyRecord. The two times are read and written as
 * DateTime through UPCachedDateTime wrappers over the raw fields. The other values pass straight
 * through to the raw model.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    public class UPMyRecord
    {
        private UPCachedDateTime m_cachedLastTime;
        private UPCachedDateTime m_cachedTimeStamp;

        public UPMyRecord(JMMyRecord recordRaw)
        {
            RecordRaw = recordRaw;
            // The lambdas read the RecordRaw property each time they run rather than capturing a
            // value, so they follow RecordRaw.
            m_cachedLastTime = new UPCachedDateTime(() => RecordRaw.last_time, x => RecordRaw.last_time = x,
                "m_propertyRaw.last_time");
            m_cachedTimeStamp = new UPCachedDateTime(() => RecordRaw.timestamp, x => RecordRaw.timestamp = x,
                "m_propertyRaw.timestamp");
        }

        /// <summary>
        /// Builds a new raw record and fills it through the property setters.
        /// </summary>
        public UPMyRecord(string buildingUID, float result, DateTime time, int place, bool canCollectAfterCreate)
        {
            // RecordRaw is created first because the TimeStamp and LastTime setters below write
            // into it through the wrappers.
            RecordRaw = new JMMyRecord();
            m_cachedLastTime = new UPCachedDateTime(() => RecordRaw.last_time, x => RecordRaw.last_time = x,
                "m_propertyRaw.last_time");
            m_cachedTimeStamp = new UPCachedDateTime(() => RecordRaw.timestamp, x => RecordRaw.timestamp = x,
                "m_propertyRaw.timestamp");

            BuildingUID = buildingUID;
            Result = result;
            TimeStamp = time;
            // With canCollectAfterCreate true, LastTime is DateTime.MinValue, earlier than any
            // real time. Otherwise it is MainTimer.Now at creation.
            LastTime = !canCollectAfterCreate ? MainTimer.Now : DateTime.MinValue;
            Place = place;
        }

        public JMMyRecord RecordRaw { get; private set; }

        public DateTime LastTime
        {
            get { return m_cachedLastTime.Value; }
            set { m_cachedLastTime.Value = value; }
        }

        public string BuildingUID
        {
            get { return RecordRaw.building_uid; }
            set { RecordRaw.building_uid = value; }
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

        public int Place
        {
            get { return RecordRaw.place; }
            set { RecordRaw.place = value; }
        }

        public override string ToString()
        {
            return string.Format("[UPMyRecord: RecordRaw={0}, LastTime={1}, BuildingUID={2}, Result={3}, TimeStamp={4}, Place={5}]", RecordRaw, LastTime, BuildingUID, Result, TimeStamp, Place);
        }
    }
}
