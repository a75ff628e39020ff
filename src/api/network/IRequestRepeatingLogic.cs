using System;

namespace api.network
{
    /// <summary>
    /// Told the outcome of each attempt of a request; says whether to send it again.
    /// </summary>
    public interface IRequestRepeatingLogic
    {
        void OnResponseReceived(string response);
        void OnErrorReceived(string message);
        void OnExceptionReceived(Exception ex);
        bool ShouldRepeat();
    }
}
