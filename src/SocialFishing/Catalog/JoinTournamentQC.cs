/*
 * Quest condition that pairs a Tournament, looked up by TournamentLink.id, with a number from
 * Count. It also keeps an IsAdvanced flag copied from the XML model.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.JoinTournament)]
    public class JoinTournamentQC : BaseQCWithCustomObjectAndNumber<XMLModel.JoinTournamentQC, Tournament>
    {
        public JoinTournamentQC(XMLModel.JoinTournamentQC xmlModel) 
            : base(xmlModel, 
                    qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); }, 
                    qc => { return qc.Description; } , 
                    qc => { return qc.id; }, 
                    qc => { return qc.TournamentLink == null; },
                    qc => { return CatalogManager.Shared.TournamentsManager.GetTournament(qc.TournamentLink.id); },
                    qc => { return qc.Count; })
        {
            // The flag is copied at construction, so later changes to the XML model are not seen
            // here.
            this.IsAdvanced = xmlModel.IsAdvanced;
        }

        public bool IsAdvanced { get; private set; }

        public override string ToString()
        {
            // Appends the flag to the base text, so an advanced tournament ends in "/True" and any
            // other in "/False".
            return base.ToString() + "/" + IsAdvanced;
        }
    }
}
