/*
 * Requirement for a number of neighbours, wrapping an int. For example, 4 prints as
 * "NeighboursNumber: 4".
 */
namespace SocialFishing.Catalog
{
    /// <summary>
    /// Required number of neighbours.
    /// </summary>
    public class NeighboursNumber : NativeTerm<int>
    {
        public NeighboursNumber(int val)
            : base(val)
        {
        }

        #region Override

        public override string ToString()
        {
            return "NeighboursNumber: " + this.Value;
        }
        #endregion
    }
}
