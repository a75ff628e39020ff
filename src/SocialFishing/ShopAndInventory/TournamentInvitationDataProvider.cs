/*
 * Adapts a TournamentInvitation catalog entry to an item cell with just its title, cost, unlock
 * conditions and image. Parameter and detail lines are null rather than empty arrays, there is no
 * prepared texture, and the caviar and broken markers stay off.
 */
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using UnityEngine;

namespace SocialFishing.ShopAndInventory
{
	public class TournamentInvitationDataProvider : IItemCellDataProvider
	{
		private TournamentInvitation m_tournamentInvitation;
		
		public TournamentInvitationDataProvider(TournamentInvitation tournamentInvitation)
		{
			m_tournamentInvitation = tournamentInvitation;
		}

		public string GetName()
		{
			return m_tournamentInvitation.XmlModel.Title;
		}

		public ItemParameterGUI[] GetParams()
		{
			return null;
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			// The shared helper fills both the cost and the currency from the catalog price.
			ShopAndInventoryHelper.ExtractCost(m_tournamentInvitation.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_tournamentInvitation.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_tournamentInvitation.XmlModel.Image;
		}

		public Texture2D GetImageTexture()
		{
			return null;
		}

		public bool DisplayCaviar()
		{
			return false;
		}

		public bool DisplayBroken()
		{
			return false;
		}
	} // class TournamentInvitationDataProvider
}
