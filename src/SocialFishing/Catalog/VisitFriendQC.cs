/*
 * Adapts a visit-friend XML model through price, description, id and count selectors, and
 * separately keeps the linked friend's id.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
	public class VisitFriendQC : BaseQCWithNumber<XMLModel.VisitFriendQC>
	{
		public VisitFriendQC(XMLModel.VisitFriendQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
		    qc => qc.Description,
		    qc => qc.id,
            qc => qc.Count
		    )
		{
			// Without a FriendLink, FriendID stays null.
			if (xmlModel.FriendLink != null)
			{
				FriendID = xmlModel.FriendLink.id;
			}
		}

		public string FriendID { get; private set; }

		public override string ToString()
		{
			return GetType().Name + ": \n\tFriendID: " + FriendID;
		}
	}
}
