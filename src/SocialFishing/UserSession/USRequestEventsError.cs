/*
 * Error for the events request that adds no logic. Every constructor forwards its arguments
 * unchanged to USBaseSessionalRequestError.
 */
namespace SocialFishing.UserSession
{
    public class USRequestEventsError : USBaseSessionalRequestError
    {
        public USRequestEventsError(ErrorCode code) : base(code)
        {
        }

        public USRequestEventsError(ErrorCode code, string errorDescription) : base(code, errorDescription)
        {
        }

        public USRequestEventsError(ServerAPIManager.ErrorCode serverErrorCode)
            : base(serverErrorCode)
        {
        }
    }
}
