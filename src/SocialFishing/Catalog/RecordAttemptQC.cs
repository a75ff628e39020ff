/*
 * Quest condition tagged RecordAttempt with a number taken from Count and an optional friend id.
 * It mirrors HelpFriendInBuildingsQC field for field.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.RecordAttempt)]
    public class RecordAttemptQC : BaseQCWithNumber<XMLModel.RecordAttemptQC>
    {
        public RecordAttemptQC(XMLModel.RecordAttemptQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; },
                            qc => { return qc.Count; })
        {
            // FriendID remains null when the XML model has no FriendLink.
            if (xmlModel.FriendLink != null)
                FriendID = xmlModel.FriendLink.id;
        }

        public String FriendID { get; private set; }

        public override string ToString()
        {
            // Omits the number and the base text, printing only the type name and FriendID.
            return GetType().Name + ": \n" +
                "\tFriendID: " + FriendID;
        }
    }
}
