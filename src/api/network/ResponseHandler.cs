namespace api.network
{
    /// <summary>
    /// Receives the body of a completed request.
    /// </summary>
    public delegate void ResponseHandler(string response);
}
