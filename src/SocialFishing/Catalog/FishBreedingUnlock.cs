/*
 * Copies the store, breed and remove permission flags for a building's fish from its XML record.
 * The values are copied as bools, so later changes to the record are not seen here.
 */
namespace SocialFishing.Catalog
{
    public class FishBreedingUnlock
    {
        public FishBreedingUnlock(XMLModel.BuildingFishBreedingUnlock xmlModel)
        {
            AllowToStore = xmlModel.AllowToStore;
            AllowToBreed = xmlModel.AllowToBreed;
            AllowToRemove = xmlModel.AllowToRemove;
        }

        public bool AllowToStore { get; private set; }

        public bool AllowToBreed { get; private set; }

        public bool AllowToRemove { get; private set; }

        public override string ToString()
        {
            return "AllowToStore: " + AllowToStore + "/AllowToBreed: " + AllowToBreed + "/AllowToRemove: " + AllowToRemove;
        }
    }
}
