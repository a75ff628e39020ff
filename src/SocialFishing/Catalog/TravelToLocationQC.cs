/*
 * Adapts a travel XML model with no count. The destination is a fishing location fetched from the
 * shared catalog by the link's id, and a predicate reports a missing link.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
	public class TravelToLocationQC : BaseQCWithCustomObject<XMLModel.TravelToLocationQC, FishingLocation>
	{
		public TravelToLocationQC(XMLModel.TravelToLocationQC xmlModel) : base(xmlModel,
		    qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
		    qc => qc.Description,
		    qc => qc.id,
		    qc => qc.LocationLink == null,
		    qc => CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(qc.LocationLink.id)
			)
		{
		}
	}
}
