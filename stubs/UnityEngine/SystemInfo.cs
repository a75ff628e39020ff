// Stand-in for UnityEngine.SystemInfo (Unity engine): facts about this machine; the device id is stable, made from the machine name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>No graphics device: the console is the screen.</summary>
        public static string graphicsDeviceName { get { return "Console"; } }
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }
}
