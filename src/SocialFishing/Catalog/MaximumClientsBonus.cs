/*
 * Integer bonus to a maximum client count, stored through NativeAbility and printed with its
 * value.
 */
namespace SocialFishing.Catalog
{
    public class MaximumClientsBonus : NativeAbility<int>
    {
        public MaximumClientsBonus(int value) : base(value)
        {
        }

        public override string ToString()
        {
            return "MaximumClientsBonus: " + Value;
        }
    }
}
