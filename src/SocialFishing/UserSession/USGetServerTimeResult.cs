/*
 * Holds the server time value passed in, exactly as the caller supplied it.
 */
using System;

namespace SocialFishing.UserSession
{
    public class USGetServerTimeResult
    {
        public USGetServerTimeResult(DateTime time)
        {
           Time = time;
        }
        
        public DateTime Time { get; private set; }
    }
}
