/*
 * Adapts a serve-clients XML model through base selectors. The client type is looked up in the
 * shared catalog by the link's id, and a separate predicate flags a missing link.
 */
using SocialFishing.Catalog.XMLModel;
using System;

namespace SocialFishing.Catalog
{
	public class ServeClientsQC : BaseQCWithCustomObjectAndNumber<XMLModel.ServeClientsQC, ClientType>
	{
		public ServeClientsQC(XMLModel.ServeClientsQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
		    qc => qc.Description,
		    qc => qc.id,
            qc => qc.ClientTypeLink == null,
            qc => CatalogManager.Shared.ClientTypeManager.GetClientType(qc.ClientTypeLink.id),
            qc => qc.Count
			)
		{
		}
	}
}
