/*
 * Wraps a JMBaitGenerationProperty so that its raw last field is read and written as a DateTime,
 * through a UPCachedDateTime built from a getter and a setter lambda over that field.
 */
using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPBaitGenerationProperty
    {
        private readonly JMBaitGenerationProperty m_propertyRaw;
        private UPCachedDateTime m_cachedLastTime;

        public UPBaitGenerationProperty(JMBaitGenerationProperty propertyRaw)
        {
            m_propertyRaw = propertyRaw;
            // The lambdas capture this instance, so each LastTime write lands in
            // m_propertyRaw.last.
            m_cachedLastTime = new UPCachedDateTime(() => m_propertyRaw.last, x => m_propertyRaw.last = x,
                "m_propertyRaw.last");
        }

        public DateTime LastTime
        {
            get { return m_cachedLastTime.Value; }
            set { m_cachedLastTime.Value = value; }
        }
    }
}
