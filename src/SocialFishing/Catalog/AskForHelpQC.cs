/*
 * Quest condition whose target count comes from the XML Count, with an optional money price for
 * completing it.
 */
namespace SocialFishing.Catalog
{
    /// <summary>
    /// Asking friends for help Count times.
    /// </summary>
    public class AskForHelpQC : BaseQCWithNumber<XMLModel.AskForHelpQC>
    {
        public AskForHelpQC(XMLModel.AskForHelpQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id,
            qc => qc.Count)
        {
        }
    }
}
