/*
 * Error for a server request made without a session. It is either built directly or mapped from a
 * ServerAPIManager code.
 */
using IxleNor;
using log4net;

namespace SocialFishing.UserSession
{
	public class USBaseRequestError
	{
		public enum ErrorCode
		{
			UnknownError,
			ParsingError,
			LostConnection
		}

		private static ILog LOG = LogManager.GetLogger(typeof(USBaseRequestError));

		public USBaseRequestError(ErrorCode code)
		{
			Code = code;
		}

		public USBaseRequestError(ErrorCode code, string errorDescription)
		{
			Code = code;
			ErrorDescription = errorDescription;
		}

		/// <summary>
		/// This constructor leaves ErrorDescription null and never produces ParsingError; a code
		/// other than Unknown or LostConnection is logged and becomes UnknownError.
		/// </summary>
		public USBaseRequestError(ServerAPIManager.ErrorCode serverErrorCode)
		{
			switch (serverErrorCode)
			{
				case ServerAPIManager.ErrorCode.Unknown:
					Code = ErrorCode.UnknownError;
					break;
				case ServerAPIManager.ErrorCode.LostConnection:
					Code = ErrorCode.LostConnection;
					break;
				default:
					Code = ErrorCode.UnknownError;
					LOG.Error("Unexpected server error: "+serverErrorCode);
					break;
			}	 
		}

		public ErrorCode Code { get; protected set; }
		public string ErrorDescription { get; protected set; }
	}
}
