/*
 * Base for building features. It holds the owning building, asserted non-null, and an Active flag
 * that starts true. Update and Reset are empty hooks that subclasses override.
 */
using IxleNor;

using SocialFishing;
using SocialFishing.UserProfile;

namespace SocialFishing.Management
{
public class BaseBuildingFeature
{
    public BaseBuildingFeature (MOBuilding building)
    {
        Active = true;
        
        Building = building;
        Debug.Assert(Building != null, "Building is null");
    }

    public bool Active { get; set; }
    
    public MOBuilding Building { get; private set; }
    
    public virtual void Update()
    {
    }
    
    public virtual void Reset()
    {
    }
}
}
