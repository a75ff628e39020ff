using System;
using System.Collections.Generic;

namespace SocialFishing.Catalog
{
    /// <summary>
    /// A fish collection as shown for one lake: the lake's species entries that belong to it, in
    /// the collection's order.
    /// </summary>
    public class FishCollectionEntry
    {
        public FishCollectionEntry(FishSpeciesCollection collection, FishSpeciesEntry[] lakeSpecies)
        {
            Collection = collection;
            Species = new List<FishSpeciesEntry>();
            foreach (var species in collection.FishSpecies)
            {
                var entry = Array.Find(lakeSpecies, item => item.FishSpecies == species);
                if (entry != null)
                {
                    Species.Add(entry);
                }
            }
        }

        public FishSpeciesCollection Collection { get; private set; }
        public List<FishSpeciesEntry> Species { get; private set; }

        public override string ToString()
        {
            return Collection.XmlModel.id + "/" + Species.Count;
        }
    }
}
