/*
 * Wraps a generic specific-condition XML model with no parameters of its own, so only price,
 * description and id go to the base class.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class FishEscapedQC : BaseQCWithoutParams<SpecificQC>
    {
        public FishEscapedQC (SpecificQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id
        )
        {
        }
    }
}
