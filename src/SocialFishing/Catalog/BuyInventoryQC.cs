/*
 * Wraps an XML inventory purchase model in the same way as the species variant, but resolves the
 * linked item through the inventory manager and passes an extra selector for the model's Count.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class BuyInventoryQC : BaseQCWithCustomObjectAndNumber<XMLModel.BuyInventoryQC, BaseInventoryItem>
    {

        public BuyInventoryQC(XMLModel.BuyInventoryQC xmlModel) 
            : base(xmlModel, (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null, 
            (qc) => qc.Description,
            (qc) => qc.id,
            (qc) => qc.InventoryItemLink == null,
            ( qc) => CatalogManager.Shared.InventoryManager.GetItem(qc.InventoryItemLink.id),
            (qc) => qc.Count)
        {
        }
    }
}
