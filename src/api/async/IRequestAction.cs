using System;
using System.Collections;
using api.network;

namespace api.async
{
    /// <summary>
    /// One request to the game server, run as a coroutine. Each run ends with exactly one call of
    /// the three handlers.
    /// </summary>
    public interface IRequestAction
    {
        IEnumerator Execute(ResponseHandler onResponse, ErrorHandler onError, Action<Exception> onException);

        /// <summary>
        /// The server address the last run went to.
        /// </summary>
        string GetServerAddr();
    }
}
