/*
 * Wraps one lottery prize for a given day in a streak. Its Reward is built in the linking pass and
 * must hold exactly one prize of coins, money, reputation or a single inventory item.
 */
using SocialFishing.Catalog.XMLModel;
using IxleNor;

namespace SocialFishing.Catalog
{
    public class LotteryPrize
    {
        public LotteryPrize(XMLModel.LotteryPrize xmlModel)
        {
            XmlModel = xmlModel;
        }

        public XMLModel.LotteryPrize XmlModel { get; private set; }
        public Reward Reward { get; private set; }

        public void SetCrossReferences()
        {
            Reward = new Reward(XmlModel.Reward);

            // Both checks report DaysInRow so the failing catalog entry can be found.
            Debug.Assert(Reward.GetPrizesCount() == 1, "LotteryPrize has more than one prize, for DaysInRow: " + XmlModel.DaysInRow);
            Debug.Assert(Reward.XmlModel.Coins > 0
                || Reward.XmlModel.Money > 0
                || Reward.XmlModel.Reputation > 0
                || Reward.InventoryItems.Length == 1, "LotteryPrize has unsupported prizes, for DaysInRow: " + XmlModel.DaysInRow);
        }

        public override string ToString()
        {
            return XmlModel.DaysInRow + "\n\tReward: " + Reward;
        }
    }
}
