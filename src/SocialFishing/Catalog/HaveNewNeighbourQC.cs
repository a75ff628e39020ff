/*
 * Quest condition for a new neighbour with no parameters of its own: it uses the shared SpecificQC
 * model and gives the base only price, description and id selectors.
 */
using SocialFishing.Common;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass (QuestType.HaveNewNeighbour)]
    public class HaveNewNeighbourQC : BaseQCWithoutParams<SpecificQC>
    {
        public HaveNewNeighbourQC(SpecificQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; })
        {
        }
    }
}
