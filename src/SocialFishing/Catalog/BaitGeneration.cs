/*
 * Copies a building's bait amount and collection period from its XML record. It resolves the
 * linked bait item through the shared catalog's inventory manager, so that manager must be ready
 * before this is constructed.
 */
namespace SocialFishing.Catalog
{
    public class BaitGeneration
    {
        public BaitGeneration(XMLModel.BuildingBaitGeneration xmlModel)
        {
            Amount = xmlModel.Amount;
            CollectionPeriod = xmlModel.CollectionPeriod;
            GeneratedBaits = CatalogManager.Shared.InventoryManager.GetBaits(xmlModel.BaitItemLink.id);
        }

        public float Amount { get; private set; }

        public float CollectionPeriod { get; private set; }

        public Baits GeneratedBaits { get; private set; }

        public override string ToString()
        {
            return "BaitGeneration: " + Amount + "/" + CollectionPeriod + "/" + GeneratedBaits;
        }
    }
}
