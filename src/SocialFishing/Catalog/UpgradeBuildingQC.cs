/*
 * Adapts an upgrade-building XML model through base selectors: price (null when unspecified),
 * description, id, a missing-link test, the building fetched from the shared catalog by link id,
 * and count.
 */
using SocialFishing.Catalog.XMLModel;
using System;

namespace SocialFishing.Catalog
{
	public class UpgradeBuildingQC : BaseQCWithCustomObjectAndNumber<XMLModel.UpgradeBuildingQC, Building>
	{
		public UpgradeBuildingQC(XMLModel.UpgradeBuildingQC xmlModel) : base(xmlModel,
		    qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
		    qc => qc.Description,
		    qc => qc.id,
		    qc => qc.BuildingLink == null,
		    qc => CatalogManager.Shared.BuildingManager.GetBuilding(qc.BuildingLink.id),
            qc => qc.Count
		    )
		{
		}
	}
}
