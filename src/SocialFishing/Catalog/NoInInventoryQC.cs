/*
 * Quest condition tagged NoInInventory that carries one inventory item and, unlike the
 * has-in-inventory and sell conditions, no count.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.NoInInventory)]
    public class NoInInventoryQC : BaseQCWithCustomObject<XMLModel.NoInInventoryQC, BaseInventoryItem>
    {
        /// <summary>
        /// Both selectors read InventoryItemLink; the item lookup throws on a null link, which the
        /// check before it detects.
        /// </summary>
        public NoInInventoryQC(XMLModel.NoInInventoryQC xmlModel) 
            : base(xmlModel, 
                    qc => { return (qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null); }, 
                    qc => { return qc.Description; } , 
                    qc => { return qc.id; }, 
                    qc => { return qc.InventoryItemLink == null; },
                    qc => { return CatalogManager.Shared.InventoryManager.GetItem(qc.InventoryItemLink.id); })
        {
        }
    }
}
