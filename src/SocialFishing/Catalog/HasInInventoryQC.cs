/*
 * Adapts the XML model of a has-in-inventory quest condition to the generic base, which pairs one
 * catalog object with a number.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    [QuestClass(QuestType.HasInInventory)]
    public class HasInInventoryQC : BaseQCWithCustomObjectAndNumber<XMLModel.HasInInventoryQC, BaseInventoryItem>
    {
        /// <summary>
        /// The price selector yields null unless CompleteForMoneySpecified is set, so an unset
        /// price differs from zero. The item lookup dereferences InventoryItemLink, so it throws
        /// whenever the null-check selector before it returns true.
        /// </summary>
        public HasInInventoryQC(XMLModel.HasInInventoryQC xmlModel) 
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
