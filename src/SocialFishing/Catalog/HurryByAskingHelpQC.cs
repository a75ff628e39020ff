/*
 * Parameterless quest condition tagged HurryByAskingHelp. Like the other SpecificQC-based
 * condition, it hands the base only selectors for the optional completion price, description and
 * id.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.HurryByAskingHelp)]
    public class HurryByAskingHelpQC : BaseQCWithoutParams<SpecificQC>
    {
        public HurryByAskingHelpQC(SpecificQC xmlModel) 
            : base (xmlModel, qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); },
                            qc => { return qc.Description; },
                            qc => { return qc.id; })
        {
        }
    }
}
