/*
 * Wraps an XML tournament invitation as a countable inventory item that carries only the shared
 * base fields.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class TournamentInvitation : BaseInventoryItem, ICountableInventoryItem
    {
        /// <summary>
        /// The base call dereferences UnlockConditions, so that XML element is required.
        /// </summary>
        public TournamentInvitation(TournamentInvitationItem xmlModel)
            : base(xmlModel.id, xmlModel.Cost, xmlModel.UnlockConditions.UnlockCondition, xmlModel.Title, xmlModel.AvailableInShop, xmlModel.Image)
        {
            XmlModel = xmlModel;
        }

        /// <summary>
        /// Invitations are counted one at a time: each pack holds one.
        /// </summary>
        public int PackSize { get { return 1; } }

        public TournamentInvitationItem XmlModel { get; private set; }

        public override string ToString()
        {
            return XmlModel.id + "/" + Title
                + "\n\tConditionsVariants: " + UnlockConditionVariants;
        }
    }
}
