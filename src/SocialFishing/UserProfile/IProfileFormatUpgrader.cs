using System;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// One step of the profile format upgrade chain: reads a profile of its source version and
    /// converts it to its destination version.
    /// </summary>
    public interface IProfileFormatUpgrader
    {
        bool IsSrcVersionSupported(UPVersion srcVersion);

        bool IsDstVersionSupported(UPVersion dstVersion);

        UPVersion GetDstVersion();

        Object Convert(Object srcProfile, JObject accoutObject);

        Object CreateSrcProfile(JObject json);
    }
}
