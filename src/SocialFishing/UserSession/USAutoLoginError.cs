/*
 * Describes why an automatic login failed. It is either built from a code and optional text or
 * translated from a Facebook or guest login error. A translated error copies ErrorDescription and
 * maps the code; an unmapped code is logged and becomes UnknownError.
 */
using System;
using IxleNor;
using log4net;

namespace SocialFishing.UserSession
{
	public class USAutoLoginError
	{
		public enum ErrorCode
		{
			InvalidSavedSession,
			ProfilePreparationError,
			UnsupportedProfileVersion,
			UnknownError,
			LostConnection
		}

		private static ILog LOG = LogManager.GetLogger(typeof(USAutoLoginError));

		/// <summary>
		/// ErrorDescription stays null with this constructor.
		/// </summary>
		public USAutoLoginError(ErrorCode code)
		{
			Code = code;
		}

		public USAutoLoginError(ErrorCode code, string errorDescription)
		{
			Code = code;
			ErrorDescription = errorDescription;
		}

		public USAutoLoginError(USFBLoginError error)
		{
			ErrorDescription = error.ErrorDescription;

			switch (error.Code)
			{
				case USFBLoginError.ErrorCode.LostConnection:
					Code = ErrorCode.LostConnection;
					break;
				case USFBLoginError.ErrorCode.ProfilePreparationError:
					Code = ErrorCode.ProfilePreparationError;
					break;
				case USFBLoginError.ErrorCode.UnsupportedProfileVersion:
					Code = ErrorCode.UnsupportedProfileVersion;
					break;
				case USFBLoginError.ErrorCode.UnknownError:
					Code = ErrorCode.UnknownError;
					break;
				// TokenExpired and UserCancelled both become InvalidSavedSession.
				case USFBLoginError.ErrorCode.TokenExpired:
					Code = ErrorCode.InvalidSavedSession;
					break;
				case USFBLoginError.ErrorCode.UserCancelled:
					Code = ErrorCode.InvalidSavedSession;
					break;
				// Any other Facebook code is logged as an error and treated as UnknownError.
				default:
					LOG.Error("Unexpected fb login error code: "+error.Code);
					Code = ErrorCode.UnknownError;
					break;
			}	 
		}

		public USAutoLoginError(USGuestLoginError error)
		{
			ErrorDescription = error.ErrorDescription;

			switch (error.Code)
			{
				case USGuestLoginError.ErrorCode.LostConnection:
					Code = ErrorCode.LostConnection;
					break;
				case USGuestLoginError.ErrorCode.ProfilePreparationError:
					Code = ErrorCode.ProfilePreparationError;
					break;
				case USGuestLoginError.ErrorCode.UnsupportedProfileVersion:
					Code = ErrorCode.UnsupportedProfileVersion;
					break;
				case USGuestLoginError.ErrorCode.UnknownError:
					Code = ErrorCode.UnknownError;
					break;
				// Any other guest code is logged and becomes UnknownError, like the Facebook case.
				default:
					LOG.Error("Unexpected guest login error code: "+error.Code);
					Code = ErrorCode.UnknownError;
					break;
			}	 
		}

		public ErrorCode Code { get; private set; }
		public String ErrorDescription { get; private set; }
	}
}
