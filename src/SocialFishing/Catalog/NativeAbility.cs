/*
 * Generic base that holds one value, fixed at construction and read-only afterwards.
 */
namespace SocialFishing.Catalog
{
    public class NativeAbility<T>
    {
        public NativeAbility(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
