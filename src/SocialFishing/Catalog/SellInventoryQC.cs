/*
 * Quest condition tagged SellInventory that pairs an inventory item, looked up by
 * InventoryItemLink.id, with a number from Count. Its selectors match those of HasInInventoryQC
 * exactly.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.SellInventory)]
    public class SellInventoryQC : BaseQCWithCustomObjectAndNumber<XMLModel.SellInventoryQC, BaseInventoryItem>
    {
        /// <summary>
        /// The price selector gives null when CompleteForMoneySpecified is false, so an unset price
        /// is distinct from zero.
        /// </summary>
        public SellInventoryQC(XMLModel.SellInventoryQC xmlModel) 
            : base(xmlModel, 
                    qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); }, 
                    qc => { return qc.Description; } , 
                    qc => { return qc.id; }, 
                    qc => { return qc.InventoryItemLink == null; },
                    qc => { return CatalogManager.Shared.InventoryManager.GetItem(qc.InventoryItemLink.id); },
                    qc => { return qc.Count; })
        {
        }
    }
}
