namespace SocialFishing.Catalog
{
    /// <summary>
    /// Money price that unlocks the object at once; checked by the server, not the client.
    /// </summary>
    public class BuyForMoney : NativeTerm<int>
    {
        public BuyForMoney(int val)
            : base(val)
        {
        }

        #region Override

        public override string ToString()
        {
            return "BuyForMoney: " + this.Value;
        }
        #endregion
    }
}
