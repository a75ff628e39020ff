/*
 * Builds a countable catch condition from its XML model, holding an optional fish species resolved
 * through the shared catalog and a count. The count is exposed both as a property and through
 * GetCount, and ToString gives a multi-line text form.
 */
using SocialFishing.Catalog.XMLModel;

namespace SocialFishing.Catalog
{
    public class FishWasCaughtQC : BaseQCWithoutParams<XMLModel.FishWasCaughtQC>, ICountableQuestCondition
    {
        public FishSpecies FishSpecies { get; private set; }
        public int Count {get; private set;}

        public FishWasCaughtQC(XMLModel.FishWasCaughtQC xmlModel) : base(
            xmlModel,
            qc => qc.CompleteForMoneySpecified ? (int?)qc.CompleteForMoney : null,
            qc => qc.Description,
            qc => qc.id
        )
        {
            // A missing species link leaves FishSpecies null, which ToString renders as "Any
            // FishSpecies".
            if (xmlModel.FishSpeciesLink != null)
                FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies (xmlModel.FishSpeciesLink.id);
            Count = xmlModel.Count;
        }


        /// <summary>
        /// Returns the same value as the Count property.
        /// </summary>
        public int GetCount ()
        {
            return Count;
        }
            
        /// <summary>
        /// Adds tab-indented lines after the base text. For example, with no species and Count 5 it
        /// appends "\tFishSpecies: Any FishSpecies" and "\tCount: 5".
        /// </summary>
        public override string ToString ()
        {
            return base.ToString () + ": " + "\n" +
                        "\tFishSpecies: " + ((FishSpecies == null) ? "Any FishSpecies" : FishSpecies.XmlModel.Name) + "\n" +
                        "\tCount: " + Count;
        }
    }
}
