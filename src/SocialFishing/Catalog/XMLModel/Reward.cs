/*
 * XML-serializable reward record: six integer amounts plus optional lists of linked fish species
 * and of item packs, each pack pairing a count with one linked item.
 */
using System;
using System.Xml.Serialization;

namespace SocialFishing.Catalog.XMLModel
{
    /// <summary>
    /// Amounts and objects a player receives; absent amounts are 0, absent lists null.
    /// </summary>
    [Serializable]
    public class Reward
    {
        public int Coins;
        public int Money;
        public int Expirience;
        public int Reputation;
        public int Stamina;
        public int Energy;
        public FishSpeciesLinks Fishes;
        public RewardInventoryItems InventoryItems;
    }

    public class RewardInventoryItems
    {
        /// <summary>
        /// A bare XmlElement on the array reads each ItemsPack child straight into an entry, with
        /// no extra wrapper element.
        /// </summary>
        [XmlElement("ItemsPack")] public ItemsPack[] ItemsPack;
    }

    public class ItemsPack
    {
        public int Count;
        public ObjectLink ItemLink;
    }

    public class FishSpeciesLinks
    {
        [XmlElement("FishSpeciesLink")] public ObjectLink[] FishSpeciesLink;
    }
}
