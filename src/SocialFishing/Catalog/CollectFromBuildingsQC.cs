/*
 * Builds a building-collection condition from its XML model. An optional Building link is
 * resolved, and the model's single Item value is stored as either Coins or Count, depending on
 * ItemElementName. GetCount then reports whichever one was set.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class CollectFromBuildingsQC : BaseQCWithoutParams<XMLModel.CollectFromBuildingsQC>,  ICountableQuestCondition
    {
        public Building Building {get; private set;}
        public int? Coins {get; private set;}
        public int? Count {get; private set;}
        public CollectFromBuildingsQC(XMLModel.CollectFromBuildingsQC xmlModel) 
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id)
        {
            if(xmlModel.BuildingLink != null)
                this.Building = CatalogManager.Shared.BuildingManager.GetBuilding(xmlModel.BuildingLink.id);
            // Only one of Coins or Count is filled, and any other choice value leaves both null.
            switch (xmlModel.ItemElementName)
            {
                case XMLModel.ItemChoiceType2.Coins:
                    this.Coins = (int)xmlModel.Item;
                    break;
                case XMLModel.ItemChoiceType2.Count:
                    this.Count = (int)xmlModel.Item;
                    break;
            } 
        }

        public int GetCount()
        {
            // Coins takes priority over Count. For example, Coins of 500 returns 500, and with
            // neither set the result is 1.
            if(Coins != null)
                return Coins.Value;
            else if(Count != null)
                return Count.Value;
            return 1;
        }
    }
}
