/*
 * Sends user creation, user lookup and event sending requests, each through a RequestRepeater
 * started as a coroutine on the shared scheduler. Create and SendEvent POST their request string
 * with RequestRepeatingLogicForEmptyReponse, so they retry only after exceptions. Find uses a GET
 * with RequestRepeatingLogicForInvalidJsonResponse.
 */
using UnityEngine;
using api.async;
using api.network;

namespace api
{
    public class UsersService
    {
        private MonoBehaviour _scheduler;

        public UsersService(MonoBehaviour scheduler)
        {
            _scheduler = scheduler;
        }

        public void Create(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/users/create", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForEmptyReponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void Find(string[] userIds, ResponseHandler handler, ErrorHandler errHandler)
        {
            // Declared as GetRequestAction rather than IRequestAction because AddArrayParam is
            // called on it before the action is handed to the repeater.
            GetRequestAction action = new GetRequestAction("/api/users");
            action.AddArrayParam("userIds", userIds);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void SendEvent(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/users/send", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForEmptyReponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }
    }
}
