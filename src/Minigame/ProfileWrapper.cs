/*
 * Holds no state of its own. Every property reads the current values from the UserProfileManager
 * singleton's profile at the moment it is accessed. Inventory returns a new wrapper each time, but
 * that wrapper writes through to the profile's equipped items.
 */
using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Common;

namespace Minigame
{
    public class ProfileWrapper
    {
        public ProfileWrapper()
        {
        }

        public InventoryWrapper Inventory
        {
            get { return new InventoryWrapper( GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.EquippedItems ); }
        }

        /// <summary>
        /// Bait items come first, then lures. With 3 baits and 2 lures, indexes 0 to 2 hold baits
        /// and 3 and 4 hold lures. Each entry is cast to its concrete type, so an entry of any
        /// other type throws InvalidCastException.
        /// </summary>
        public BaitWrapper[] OwnedBaits
        {
            get
            {
                UPBaseItem[] bItems = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.BaitsItems;
                UPBaseItem[] lItems = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.LureItems;

                BaitWrapper[] result = new BaitWrapper[bItems.Length + lItems.Length];

                for( int k = 0; k < bItems.Length; k++ )
                {
                    result[k] = new BaitWrapper( (UPBaits)bItems[k] );
                }

                for (int k = 0; k < lItems.Length; k++)
                {
                    result[bItems.Length + k] = new BaitWrapper( (UPLure)lItems[k] );
                }
                
                return result;
            }
        }

        /// <summary>
        /// If the current value has a fractional part, the cast discards it, so 7.9 reads as 7.
        /// </summary>
        public int Stamina
        {
            get { return (int)GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Stamina.Current; }
        }

        public int Energy
        {
            get { return (int)GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Energy.Current; }
        }

        public int Coins
        {
            get{ return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Coins; }
        }

        public int Money
        {
            get { return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Money; }
        }

        public int Experience
        {
            get { return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Experience; }
        }

        public int Level
        {
            get { return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Level; }
        }
    }
}
