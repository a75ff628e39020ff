/*
 * Quest condition tagged RiseReputation whose number comes from the XML model's Reputation field
 * rather than a Count, alongside the usual price, description and id selectors.
 */
using SocialFishing.Common;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass (QuestType.RiseReputation)]
    public class RiseReputationQC : BaseQCWithNumber<XMLModel.RiseReputationQC>
    {
        public RiseReputationQC(XMLModel.RiseReputationQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; },
                            qc => { return qc.Reputation; })
        {
        }
    }
}
