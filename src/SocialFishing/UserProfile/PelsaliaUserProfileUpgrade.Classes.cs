/*
 * Adapts two delegates into an IProfileFormatUpgrader for one fixed pair of UPVersions.
 * CreateSrcProfile builds the source profile from JSON with createMethod, and Convert casts that
 * profile to TSrcType and hands it, with the account JSON, to convertMethod. The version checks
 * use ==, so each instance supports exactly one source version and one destination version.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using SocialFishing.UserProfile;
using System;
using IxleNor;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    public class ProfileFormatUpgrader<TSrcType, TDstType> : IProfileFormatUpgrader
    {
        private UPVersion m_srcVersion;
        private UPVersion m_dstVersion;

        private Func<JObject, TSrcType> m_createMethod;
        private Func<TSrcType, JObject, TDstType> m_convertMethod;

        /// <summary>
        /// The conversion delegate comes before the creation delegate in the parameter list, the
        /// reverse of the order in which they are used.
        /// </summary>
        public ProfileFormatUpgrader(UPVersion srcVersion, UPVersion dstVersion, Func<TSrcType, JObject, TDstType> convertMethod, Func<JObject, TSrcType> createMethod)
        {
            m_srcVersion = srcVersion;
            m_dstVersion = dstVersion;
            m_createMethod = createMethod;
            m_convertMethod = convertMethod;
        }

        #region IProfileFormatUpgrader Members
        public bool IsSrcVersionSupported(UPVersion srcVersion)
        {
            return m_srcVersion == srcVersion;
        }

        public bool IsDstVersionSupported(UPVersion dstVersion)
        {
            return m_dstVersion == dstVersion;
        }

        public UPVersion GetDstVersion()
        {
            return m_dstVersion;
        }

        public Object Convert(Object srcProfile, JObject accoutObject)
        {
            Debug.Assert(srcProfile is TSrcType, 
                String.Format("Unexpected type of profile to upgrade, type: {0}, expected type: {1}", srcProfile.GetType(), typeof(TSrcType)));
            return m_convertMethod((TSrcType)srcProfile, accoutObject);
        }

        public Object CreateSrcProfile(JObject json)
        {
            return m_createMethod(json);
        }
        #endregion
    }
}
