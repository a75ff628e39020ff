/*
 * Queries the server time and version with GET requests. Each request is wrapped in a
 * RequestRepeater with RequestRepeatingLogicForInvalidJsonResponse and started as a coroutine on
 * the shared scheduler.
 */
using UnityEngine;
using api.network;

namespace api
{
    public class PingService
    {
        private MonoBehaviour _scheduler;

        public PingService(MonoBehaviour scheduler)
        {
            _scheduler = scheduler;
        }

        public void GetTime(ResponseHandler handler, ErrorHandler errHandler)
        {
            // IRequestAction is fully qualified here because api.async is not imported in this
            // file.
            api.async.IRequestAction action = new GetRequestAction("/api/ping/time");
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void GetVersion(ResponseHandler handler, ErrorHandler errHandler)
        {
            api.async.IRequestAction action = new GetRequestAction("/api/ping/version");
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }
    }
}
