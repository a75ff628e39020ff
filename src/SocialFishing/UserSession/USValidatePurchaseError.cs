/*
 * Purchase validation error that only forwards its code and optional description to
 * USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USValidatePurchaseError : USBaseSessionalRequestError
    {
        public USValidatePurchaseError(USBaseSessionalRequestError.ErrorCode code) : base(code) { }
        public USValidatePurchaseError(USBaseSessionalRequestError.ErrorCode code, string errorDescription) : base(code, errorDescription) { }
    }
}
