/*
 * Wraps the XML condition for fishing at a friend's lake. The base class gets price, description,
 * id and count, and this class keeps the linked friend's id.
 */
using System;

namespace SocialFishing.Catalog
{
    public class FishingFriendLakeQC : BaseQCWithNumber<XMLModel.FishingFriendLakeQC>
    {
        public string FriendID
        {
            get; private set;
        }
            
        public FishingFriendLakeQC (XMLModel.FishingFriendLakeQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.Count
        )
        {
            // Without a friend link, FriendID stays null.
            if (xmlModel.FriendLink != null)
                this.FriendID = xmlModel.FriendLink.id;
        }

        /// <summary>
        /// Starts from the type name instead of base.ToString and prints only FriendID, leaving the
        /// count out.
        /// </summary>
        public override string ToString ()
        {
            return GetType ().Name + ": " + "\n" +
	                "\tFriendID: " + FriendID;
        }
    }
}
