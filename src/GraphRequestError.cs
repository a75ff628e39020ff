/// <summary>
/// Failure of a request to the social network's graph: what kind, and the text it came with.
/// </summary>
public class GraphRequestError
{
	public enum ErrorCode
	{
		NetworkError,
		PasswordWasChanged,
		TokenExpired,
		UnknownError,
		Denieded
	}

	public GraphRequestError(ErrorCode code)
	{
		Code = code;
	}

	public GraphRequestError(ErrorCode code, string errorDescription)
	{
		Code = code;
		ErrorDescription = errorDescription;
	}

	public GraphRequestError(string errorDescription)
		: this(ErrorCode.UnknownError, errorDescription)
	{
	}

	public ErrorCode Code { get; private set; }
	public string ErrorDescription { get; private set; }

	public override string ToString()
	{
		return Code + ": " + ErrorDescription;
	}
}
