/*
 * Wraps an XML model for collecting baits from buildings. No linked object is resolved, and only
 * money, description, id and Count lambdas go to the base class.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class CollectBaitsFromBuildingsQC : BaseQCWithNumber<XMLModel.CollectBaitsFromBuildingsQC>
    {
        public CollectBaitsFromBuildingsQC(XMLModel.CollectBaitsFromBuildingsQC xmlModel)
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id,
            (qc) => qc.Count)
        {
        }
    }
}
