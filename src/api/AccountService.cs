/*
 * Sends the account requests for profile update, event listing and event closing. Each method
 * builds a POST or GET action for its path and wraps it in a RequestRepeater with a new
 * RequestRepeatingLogicForInvalidJsonResponse. It then starts the repeater as a coroutine on the
 * shared scheduler, so the method returns at once and results arrive only through handler or
 * errHandler.
 */
using UnityEngine;
using api.network;
using api.async;

namespace api
{
    public class AccountService
    {
        /// <summary>
        /// MonoBehaviour whose coroutines run every request; Unity stops them if its GameObject is
        /// deactivated or it is destroyed.
        /// </summary>
        private MonoBehaviour _scheduler;

        public AccountService(MonoBehaviour scheduler)
        {
            _scheduler = scheduler;
        }

        public void UpdateProfile(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/account/update", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void GetEvents(ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new GetRequestAction("/api/account/events");
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void CloseEvent(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/account/events/close", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }
    }
}
