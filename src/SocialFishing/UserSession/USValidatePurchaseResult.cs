/*
 * Empty type that signals a successful purchase validation and carries no data.
 */
namespace SocialFishing.UserSession
{
    public class USValidatePurchaseResult
    {
    }
}
