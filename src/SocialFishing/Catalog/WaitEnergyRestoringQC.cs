/*
 * Adapts the generic SpecificQC XML model to a condition without parameters, passing only price
 * (null when unspecified), description and id.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
	public class WaitEnergyRestoringQC : BaseQCWithoutParams<XMLModel.SpecificQC>
	{
		public WaitEnergyRestoringQC(XMLModel.SpecificQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
            qc => qc.Description,
            qc => qc.id
            )
		{

		}
	}
}
