/*
 * Wraps a building's raw JMRecordsProperty. It holds a building uid, a last time read and written
 * through a UPCachedDateTime wrapper, and records kept in a UPIdentifiedCollection keyed by
 * user_id.
 */
using System;
using System.Collections.Generic;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPRecordsProperty
    {
        private readonly JMRecordsProperty m_propertyRaw;

        private UPCachedDateTime m_cachedLastTime;

        public UPRecordsProperty(JMRecordsProperty propertyRaw)
        {
            m_propertyRaw = propertyRaw;
            m_cachedLastTime = new UPCachedDateTime(() => m_propertyRaw.last_time, x => m_propertyRaw.last_time = x,
                "m_propertyRaw.last_time");

            Records = new UPIdentifiedCollection<UPRecord, JMRecord, string>(
                new List<UPRecord>(m_propertyRaw.records.ConvertAll(x => new UPRecord(x))), m_propertyRaw.records,
                x => x.RecordRaw, x => x.RecordRaw.user_id);
        }

        /// <summary>
        /// Used for new buildings. this(propertyRaw) runs first, so Records is built before the uid
        /// and time are set.
        /// </summary>
        public UPRecordsProperty(JMRecordsProperty propertyRaw, DateTime currentTime) : this(propertyRaw)
        {
            // A fresh GUID in its default hyphenated string form becomes the building uid.
            m_propertyRaw.building_uid = Guid.NewGuid().ToString();
            LastTime = currentTime;
        }

        /// <summary>
        /// Read-only; set only by the constructor above.
        /// </summary>
        public string BuildingUID
        {
            get { return m_propertyRaw.building_uid; }
        }

        public DateTime LastTime
        {
            get { return m_cachedLastTime.Value; }
            set { m_cachedLastTime.Value = value; }
        }

        public UPIdentifiedCollection<UPRecord, JMRecord, string> Records { get; private set; }
    }
}
