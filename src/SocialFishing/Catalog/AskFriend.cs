/*
 * Holds an integer term value through the NativeTerm base and prints it prefixed with "AskFriend:
 * ".
 */
namespace SocialFishing.Catalog
{
    public class AskFriend : NativeTerm<int>
    {
        public AskFriend(int val)
            : base(val)
        {
        }

        #region Override

        public override string ToString()
        {
            return "AskFriend: " + this.Value;
        }
        #endregion
    }
}
