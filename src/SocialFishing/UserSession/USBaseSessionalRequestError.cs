/*
 * Error for a server request made within a session. It differs from USBaseRequestError only by
 * SessionExpired, which is the code mapped from the server's NotAuthorized.
 */
using IxleNor;
using log4net;

namespace SocialFishing.UserSession
{
	public class USBaseSessionalRequestError
	{
		public enum ErrorCode
		{
			UnknownError,
			ParsingError,
			SessionExpired,
			LostConnection
		}

		private static ILog LOG = LogManager.GetLogger(typeof(USBaseSessionalRequestError));

		public USBaseSessionalRequestError(ErrorCode code)
		{
			Code = code;
		}

		public USBaseSessionalRequestError(ErrorCode code, string errorDescription)
		{
			Code = code;
			ErrorDescription = errorDescription;
		}

		/// <summary>
		/// ErrorDescription stays null here; ParsingError is never produced from a server code.
		/// </summary>
		public USBaseSessionalRequestError(ServerAPIManager.ErrorCode serverErrorCode)
		{
			switch (serverErrorCode)
			{
				case ServerAPIManager.ErrorCode.Unknown:
					Code = ErrorCode.UnknownError;
					break;
				case ServerAPIManager.ErrorCode.LostConnection:
					Code = ErrorCode.LostConnection;
					break;
				case ServerAPIManager.ErrorCode.NotAuthorized:
					Code = ErrorCode.SessionExpired;
					break;
				// Any other server code is logged as an error and becomes UnknownError.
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
