namespace SocialFishing.Catalog
{
    /// <summary>
    /// Unlock condition term holding one immutable value set at construction.
    /// </summary>
    public class NativeTerm<T>
    {
        public NativeTerm(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
