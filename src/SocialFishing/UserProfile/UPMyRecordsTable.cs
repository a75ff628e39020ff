/*
 * Holds one owner's table of own records, kept in a raw JMMyRecordsTable. Its records are wrapped
 * in a UPIdentifiedCollection keyed by building_uid.
 */
using System.Collections.Generic;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPMyRecordsTable
    {
        public UPMyRecordsTable(JMMyRecordsTable tableRaw)
        {
            MyRecordsTableRaw = tableRaw;
            // Each raw record is wrapped in a UPMyRecord. The collection gets the wrapped list,
            // the raw list itself, and selectors that map a wrapper to its raw record and its key.
            Records = new UPIdentifiedCollection<UPMyRecord, JMMyRecord, string>(
                new List<UPMyRecord>(MyRecordsTableRaw.records.ConvertAll(x => new UPMyRecord(x))),
                MyRecordsTableRaw.records, x => x.RecordRaw, x => x.RecordRaw.building_uid);
        }

        /// <summary>
        /// Creates an empty raw table for the owner and reuses the loading constructor.
        /// JMMyRecordsTable's records must already be a list, since ConvertAll is called on it.
        /// </summary>
        private UPMyRecordsTable(string ownerId) : this(new JMMyRecordsTable
        {
            owner_id = ownerId
        })
        {
        }

        /// <summary>
        /// Creates a table for the owner that starts with one record.
        /// </summary>
        public UPMyRecordsTable(string ownerId, UPMyRecord record) : this(ownerId)
        {
            Records.AddObject(record);
        }

        public JMMyRecordsTable MyRecordsTableRaw { get; private set; }

        public string OwnerId
        {
            get { return MyRecordsTableRaw.owner_id; }
            set { MyRecordsTableRaw.owner_id = value; }
        }

        public UPIdentifiedCollection<UPMyRecord, JMMyRecord, string> Records { get; private set; }
    }
}
