/*
 * Wraps an XML findings-clearing model with no linked object, passing the base class lambdas for
 * money, description, id and the model's Count.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class ClearingFindingsQC : BaseQCWithNumber<XMLModel.ClearingFindingsQC>
    {
        public ClearingFindingsQC(XMLModel.ClearingFindingsQC xmlModel)
            : base(xmlModel,
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id, 
            (qc) => qc.Count)
        {
        }
    }
}
