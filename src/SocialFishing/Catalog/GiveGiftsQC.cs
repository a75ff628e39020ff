/*
 * Wraps the XML gift-giving condition, giving the base class its optional money price,
 * description, id and the count taken from the model.
 */
using System;
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class GiveGiftsQC : BaseQCWithNumber<XMLModel.GiveGiftsQC>
    {
        public GiveGiftsQC (XMLModel.GiveGiftsQC xmlModel): base(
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
