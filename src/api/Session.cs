/*
 * Keeps one process-wide session cookie in a static hashtable under the "Cookie" key, shared by
 * every caller; clearing stores null, so SessionCookieIsSet then reports false and
 * GetSessionCookie returns null.
 */
using api;
using api.network;
using api.@async;
using Newtonsoft.Json;
using SocialFishing.ServerAPI.JSONModel;
using UnityEngine;

namespace api
{
    public static class Session
    {
        static private System.Collections.Hashtable session_ident = new System.Collections.Hashtable();

        static public void ClearSessionCookie()
        {
            Session.session_ident["Cookie"] = null;
        }

        static public void SetSessionCookie(string cookie)
        {
            Session.session_ident["Cookie"] = cookie;
        }

        /// <summary>
        /// Returns the live hashtable itself rather than a copy, so callers can read or replace the
        /// stored cookie directly.
        /// </summary>
        static public System.Collections.Hashtable SessionCookie
        {
            get { return session_ident; }
        }

        static public string GetSessionCookie()
        {
            return Session.session_ident["Cookie"] as string;
        }
        static public bool SessionCookieIsSet
        {
            get { return Session.session_ident["Cookie"] != null; }
        }
    }
}
