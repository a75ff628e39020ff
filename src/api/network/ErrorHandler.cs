namespace api.network
{
    /// <summary>
    /// Receives the error text of a failed request (the engine's WWW.error, e.g. "401 Unauthorized").
    /// </summary>
    public delegate void ErrorHandler(string message);
}
