using SocialFishing.Catalog;

/// <summary>
/// A building slot on a bought lake.
/// </summary>
public class MOLakeBuildingSlot : MOBuildingSlot
{
    public MOLake Lake { get; private set; }

    public static MOLakeBuildingSlot Create(MOSite site, BuildingSlot slotInfo, MOLake lake)
    {
        MOLakeBuildingSlot slot = Create<MOLakeBuildingSlot>(site, slotInfo, lake.LakeInfo.XmlModel.id);
        slot.Lake = lake;
        return slot;
    }
}
