/*
 * Adapts a use-fish-food XML model. The fish food comes from the shared inventory manager by the
 * link's id, with a predicate flagging an absent link and a count selector.
 */
using SocialFishing.Catalog.XMLModel;
using System;

namespace SocialFishing.Catalog
{
	public class UseFishFoodQC : BaseQCWithCustomObjectAndNumber<XMLModel.UseFishFoodQC, FishFood>
	{
		public UseFishFoodQC(XMLModel.UseFishFoodQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
            qc => qc.Description,
            qc => qc.id,
		    qc => qc.FishFoodLink == null,
		    qc => CatalogManager.Shared.InventoryManager.GetFishFood(qc.FishFoodLink.id),
		    qc => qc.Count
			)
		{

		}
	}
}
