/*
 * Builds a catch condition from its XML model. Each optional link is resolved to a catalog object,
 * and each optional flag or threshold is kept only if the XML marked it as specified. A null
 * property therefore places no restriction on that aspect, and ToString shows it as "Any ...".
 * GetCount exposes the required Count through ICountableQuestCondition.
 */
using System.Runtime.CompilerServices;

namespace SocialFishing.Catalog
{
    public class CatchFishesQC : BaseQCWithoutParams<XMLModel.CatchFishesQC>, ICountableQuestCondition
    {
        public FishSpecies FishSpecies { get; private set; }
        public FishingLocation FishingLocation { get; private set; }
        public Lure Lure { get; private set; }
        public Baits Baits { get; private set; }
        public FishFood FishFood { get; private set; }
        public ReelAndLine ReelAndLine { get; private set; }
        public Rod Rod { get; private set; }
        public int Count { get; private set; }
        public bool? IsMonster { get; private set; }
        public bool? WithHardROE { get; private set; }
        public bool? IsTrophy { get; private set; }
        public float? WeightAtLeast { get; private set; }

        public CatchFishesQC(XMLModel.CatchFishesQC xmlModel) 
            : base(xmlModel, 
            (qc) => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            (qc) => qc.Description,
            (qc) => qc.id)
        {
            // Each lookup runs only when its link is present, because reading the id of a null
            // link would throw. An absent link leaves the property null.
            if(xmlModel.FishSpeciesLink != null)
                this.FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(xmlModel.FishSpeciesLink.id);
            if(xmlModel.LocationLink != null)
                this.FishingLocation = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(xmlModel.LocationLink.id);
            if(xmlModel.LureLink != null)
                this.Lure = CatalogManager.Shared.InventoryManager.GetLure(xmlModel.LureLink.id);
            if(xmlModel.BaitLink != null)
                this.Baits = CatalogManager.Shared.InventoryManager.GetBaits(xmlModel.BaitLink.id);
            if(xmlModel.FishFoodLink != null)
                this.FishFood = CatalogManager.Shared.InventoryManager.GetFishFood(xmlModel.FishFoodLink.id);
            if (xmlModel.ReelLink != null)
                this.ReelAndLine = CatalogManager.Shared.InventoryManager.GetReelAndLine(xmlModel.ReelLink.id);
            if(xmlModel.RodLink != null)
                this.Rod = CatalogManager.Shared.InventoryManager.GetRod(xmlModel.RodLink.id);
            
            // Count has no Specified check and is copied as-is, unlike the optional fields below.
            this.Count = xmlModel.Count;
            // The Specified flags tell an absent value apart from false or 0. Without them, an
            // omitted IsMonster would read as false instead of null, so these nullable fields stay
            // null unless the XML explicitly set them.
            if (xmlModel.IsMonsterSpecified)
                this.IsMonster = xmlModel.IsMonster;
            if (xmlModel.WithHardROESpecified)
                this.WithHardROE = xmlModel.WithHardROE;
            if (xmlModel.IsTrophySpecified)
                this.IsTrophy = xmlModel.IsTrophy;
            if(xmlModel.WeightAtLeastSpecified)
                this.WeightAtLeast = xmlModel.WeightAtLeast;
           

        }

        /// <summary>
        /// Satisfies ICountableQuestCondition by returning the stored Count.
        /// </summary>
        public int GetCount()
        {
            return Count;
        }

        public override string ToString()
        {
            // Lists each resolved criterion by its model Name or Title and prints "Any ..." where
            // the property is null. Unset nullable flags concatenate as empty text.
            return base.ToString() + ": \n\tFishSpecies: " + (this.FishSpecies == null ? "Any FishSpecies" : this.FishSpecies.XmlModel.Name) +
                                      "\n\tLake: " + (this.FishingLocation == null ? "Any Lake" :  this.FishingLocation.XmlModel.Name) +
                                      "\n\tLure: " + (this.Lure == null ? "Any Lure" : this.Lure.XmlModel.Title) +
                                       "\n\tBait: " + (this.Baits == null ? "Any Bait" : this.Baits.XmlModel.Title) +
                                      "\n\tFishFood: " + (this.FishFood == null ? "Any FishFood" : this.FishFood.XmlModel.Title) +
                                      "\n\tReelAndLine: " + (this.ReelAndLine == null ? "Any ReelAndLine" : this.ReelAndLine.XmlModel.Title) +
                                      "\n\tRod: " + (this.Rod == null ? "Any Rod" : this.Rod.XmlModel.Title) +
                                      "\n\tCount: " + this.Count +
                                      "\n\tIsMonster: " + this.IsMonster +
                                      "\n\tWithHardROE: " + this.WithHardROE;
        }
    }
}
