/*
 * Adapts the XML model of a has-sponsor quest condition to the base that carries one catalog
 * object, here a Sponsor fetched by the id in SponsorLink.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.HasSponsor)]
    public class HasSponsorQC : BaseQCWithCustomObject<XMLModel.HasSponsorQC, Sponsor>
    {
        /// <summary>
        /// The lookup selector reads SponsorLink.id, so it fails on a null link; the null-check
        /// selector before it reports that case.
        /// </summary>
        public HasSponsorQC(XMLModel.HasSponsorQC xmlModel) 
            : base(xmlModel, 
                    qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); }, 
                    qc => { return qc.Description; } , 
                    qc => { return qc.id; }, 
                    qc => { return qc.SponsorLink == null; },
                    qc => { return CatalogManager.Shared.SponsorsManager.GetSponsor(qc.SponsorLink.id); })
        {
        }
    }
}
