/*
 * Posts the request string to the actions endpoint through a RequestRepeater with
 * RequestRepeatingLogicForInvalidJsonResponse, run as a coroutine on the shared scheduler; the
 * outcome reaches only handler or errHandler.
 */
using UnityEngine;
using api.async;
using api.network;

namespace api
{
    public class ActionsService
    {
        private MonoBehaviour _scheduler;

        public ActionsService(MonoBehaviour scheduler)
        {
            _scheduler = scheduler;
        }

        public void Execute(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/actions/execute", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }
    }
}
