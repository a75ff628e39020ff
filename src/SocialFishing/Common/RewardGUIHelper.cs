using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using UnityEngine;

namespace SocialFishing.Common
{
	/// <summary>
	/// Shows a reward in a popup: one big prize tile per prize.
	/// </summary>
	public static class RewardGUIHelper
	{
		private const float DISTANCE_BETWEEN_PRIZES = 10f;

		/// <summary>
		/// Puts the tiles in a centred row in container: the amounts (coins, shiners, experience,
		/// reputation, energy, stamina; zero amounts get no tile), then the item packs, then the
		/// fish species. When the row is wider than the container the popup grows by the
		/// difference.
		/// </summary>
		public static void SetReward(Reward reward, iGUIElement popup, iGUIContainer container)
		{
			List<SmartPrefab<iGUISmartPrefab_PrizeBigObject>> prizes = new List<SmartPrefab<iGUISmartPrefab_PrizeBigObject>>();
			Catalog.XMLModel.Reward amounts = reward.XmlModel;
			if (amounts.Coins > 0)
				AddPrize(container, prizes).SetCoins(amounts.Coins);
			if (amounts.Money > 0)
				AddPrize(container, prizes).SetMoney(amounts.Money);
			if (amounts.Expirience > 0)
				AddPrize(container, prizes).SetExpirience(amounts.Expirience);
			if (amounts.Reputation > 0)
				AddPrize(container, prizes).SetReputation(amounts.Reputation);
			if (amounts.Energy > 0)
				AddPrize(container, prizes).SetEnergy(amounts.Energy);
			if (amounts.Stamina > 0)
				AddPrize(container, prizes).SetStamina(amounts.Stamina);
			foreach (ItemsPack pack in reward.InventoryItems)
				AddPrize(container, prizes).SetInventory(pack.Count, pack.Item.Image);
			foreach (FishSpecies fish in reward.FishSpecies)
				AddPrize(container, prizes).SetFishSpecies(fish.XmlModel.Image);

			if (prizes.Count == 0)
				return;

			Rect[] positions = GUIHelper.GetPositionFromGizmo(container, prizes[0].GuiElement, prizes.Count, DISTANCE_BETWEEN_PRIZES);
			for (int i = 0; i < prizes.Count; i++)
				prizes[i].GuiElement.setPositionAndSize(positions[i]);

			float scale = container.root.dpiScale;
			float overflow = positions[positions.Length - 1].xMax - positions[0].xMin - container.rect.width / scale;
			if (overflow > 0)
				popup.setWidth(popup.rect.width / scale + overflow);
		}

		private static iGUISmartPrefab_PrizeBigObject AddPrize(iGUIContainer container, List<SmartPrefab<iGUISmartPrefab_PrizeBigObject>> prizes)
		{
			SmartPrefab<iGUISmartPrefab_PrizeBigObject> prize = SmartPrefab<iGUISmartPrefab_PrizeBigObject>.Create(container);
			prizes.Add(prize);
			return prize.Script;
		}
	}
}
