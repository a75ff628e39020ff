/*
 * Wraps the XML earn-coins condition, passing the base class its optional money price,
 * description, id and the count read from the model.
 */
using System;

namespace SocialFishing.Catalog
{
    public class EarnCoinsQC : BaseQCWithNumber<XMLModel.EarnCoinsQC>
    {
        public EarnCoinsQC (XMLModel.EarnCoinsQC xmlModel): base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.Count
        )
        {
        }
    }
}
