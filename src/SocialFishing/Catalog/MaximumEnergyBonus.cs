/*
 * Integer bonus to maximum energy, stored through NativeAbility and printed with its value.
 */
namespace SocialFishing.Catalog
{
    public class MaximumEnergyBonus : NativeAbility<int>
    {
        public MaximumEnergyBonus(int value) : base(value)
        {
        }

        public override string ToString()
        {
            return "MaximumEnergyBonus: " + Value;
        }
    }
}
