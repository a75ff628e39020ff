/*
 * Adapts a sell-large-stock XML model through base selectors: an unset CompleteForMoney gives a
 * null price, plus description, id and count.
 */
using SocialFishing.Catalog.XMLModel;
using System;

namespace SocialFishing.Catalog
{
	public class SellLargeStockOfFishQC : BaseQCWithNumber<XMLModel.SellLargeStockOfFishQC>
	{
		public SellLargeStockOfFishQC(XMLModel.SellLargeStockOfFishQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
		    qc => qc.Description,
		    qc => qc.id,
            qc => qc.Count
		    )
		{
		}
	}
}
