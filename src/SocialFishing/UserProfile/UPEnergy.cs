/*
 * Wraps a stored energy record. Current passes straight through to the record, while LastTime goes
 * through a UPCachedDateTime that reads and writes the record's lastTime.
 */
using System;
using SocialFishing.Catalog;
using IxleNor;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPEnergy
	{
		protected UPEnergy()
		{
			// The lambdas read m_energyRaw only when they are called. That is why the field can
			// still be null while this constructor runs and be assigned afterwards.
			m_cachedLastTime = new UPCachedDateTime(()=>m_energyRaw.lastTime, x=>m_energyRaw.lastTime = x, "m_energyRaw.lastTime");
		}

		public UPEnergy(JMEnergy energyRaw)
			: this()
		{
			m_energyRaw = energyRaw;
		}
		
		public UPEnergy(JMEnergy energyRaw, DateTime lastTime)
			: this()
		{
			m_energyRaw = energyRaw;
			LastTime = lastTime;
		}
		
		readonly JMEnergy m_energyRaw;
		UPCachedDateTime m_cachedLastTime;

		public float Current
		{
			get
			{
				return m_energyRaw.current;
			}
			set
			{
				m_energyRaw.current = value;
			}
		}

		public DateTime LastTime
		{
			get
			{
				return m_cachedLastTime.Value;
			}
			set
			{
				m_cachedLastTime.Value = value;
			}
		}
	}
}
