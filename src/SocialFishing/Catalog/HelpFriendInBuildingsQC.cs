/*
 * Quest condition tagged HelpFriendInBuildings that carries a number read from Count and an
 * optional friend id taken from FriendLink.
 */
using System;
using SocialFishing.Common;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.HelpFriendInBuildings)]
    public class HelpFriendInBuildingsQC : BaseQCWithNumber<XMLModel.HelpFriendInBuildingsQC>
    {
        public HelpFriendInBuildingsQC(XMLModel.HelpFriendInBuildingsQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; },
                            qc => { return qc.Count; })
        {
            // Without a FriendLink, FriendID stays null.
            if (xmlModel.FriendLink != null)
                FriendID = xmlModel.FriendLink.id;
        }

        public String FriendID { get; private set; }

        public override string ToString()
        {
            // Shows only FriendID, not the number. A null id prints as an empty string after the
            // label.
            return GetType().Name + ": \n" +
                "\tFriendID: " + FriendID;
        }
    }
}
