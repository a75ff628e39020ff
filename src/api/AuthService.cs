/*
 * Sends login and logout requests as POSTs through a RequestRepeater started on the shared
 * scheduler. Login uses RequestRepeatingLogicForInvalidJsonResponse. Logout uses
 * RequestRepeatingLogicForEmptyReponse, which repeats only after exceptions and never after a
 * response or error message.
 */
using UnityEngine;
using api.async;
using api.network;

namespace api
{
    public class AuthService
    {
        private MonoBehaviour _scheduler;

        public AuthService(MonoBehaviour scheduler)
        {
            _scheduler = scheduler;
        }

        public void Login(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/auth/login", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForInvalidJsonResponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }

        public void Logout(string request, ResponseHandler handler, ErrorHandler errHandler)
        {
            IRequestAction action = new PostRequestAction("/api/auth/logout", request);
            RequestRepeater repeater = new RequestRepeater(_scheduler, action, new RequestRepeatingLogicForEmptyReponse());
            _scheduler.StartCoroutine(repeater.Execute(handler, errHandler));
        }
    }
}
