/*
 * Adapts a win-tournament XML model. The tournament is fetched from the shared catalog by the
 * link's id, with a count, and the IsAdvanced flag is copied after base construction.
 */
using SocialFishing.Catalog.XMLModel;
using System;

namespace SocialFishing.Catalog
{
	public class WinTournamentQC : BaseQCWithCustomObjectAndNumber<XMLModel.WinTournamentQC, Tournament>
	{
		public WinTournamentQC(XMLModel.WinTournamentQC xmlModel) : base(xmlModel,
            qc => qc.CompleteForMoneySpecified ? new int?(qc.CompleteForMoney) : null,
            qc => qc.Description,
            qc => qc.id,
		    qc => qc.TournamentLink == null,
		    qc => CatalogManager.Shared.TournamentsManager.GetTournament(qc.TournamentLink.id),
            qc => qc.Count
			)
		{
			IsAdvanced = xmlModel.IsAdvanced;
		}

		public bool IsAdvanced { get; private set; }

		public override string ToString()
		{
			// Adds the flag after a slash to the base text, so an advanced condition ends in
			// "/True".
			return base.ToString() + "/" + IsAdvanced;
		}
	}
}
