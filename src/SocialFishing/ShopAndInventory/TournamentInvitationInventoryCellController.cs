/*
 * Inventory cell controller for tournament invitations; it only builds a
 * TournamentInvitationDataProvider from the item's catalog type and leaves every action to the
 * base controller.
 */
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;

namespace SocialFishing.ShopAndInventory
{
	public class TournamentInvitationInventoryCellController : BaseInventoryItemCellController<UPTournamentInvitation>
	{
		public TournamentInvitationInventoryCellController (UPTournamentInvitation item, MessagesGUIContainer messages) : 
			base(item, new TournamentInvitationDataProvider(item.BaseItemType as TournamentInvitation), messages)
		{
		}
	}
}
