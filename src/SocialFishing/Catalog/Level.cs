/*
 * Player level requirement that wraps an int. For example, 5 prints as "Level: 5".
 */
namespace SocialFishing.Catalog
{
    /// <summary>
    /// Required player level.
    /// </summary>
    public class Level : NativeTerm<int>
    {
        public Level(int val)
            : base(val)
        {
        }

        #region Override

        public override string ToString()
        {
            return "Level: " + this.Value;
        }
        #endregion
    }
}
