/*
 * Holds one set of catch inputs as double properties with defaults: fish weight, species strength
 * and aggressiveness, rod power and action, reel drag, line strength, starting line length and
 * starting fish strength. Each property is a plain get/set over its field with no validation, so
 * any value, including zero or a negative number, is stored as given and returned unchanged.
 */
namespace Minigame
{
	public class CatchingSettings
	{
		/// <summary>
		/// Each default applies until a caller sets the matching property.
		/// </summary>
		private double m_fishWeight = 5.0;
		private double m_speciesStrength = 5.0;
		
		private double m_speciesAggressiveness = 0.5;
		
		private double m_rodPower = 2.0;
		private double m_rodAction = 2.0;
		
		private double m_reelDrag = 0.1;
		private double m_lineStrength = 2.0;

		private double m_startingLineLength = 20.0;
		private double m_startingFishStrength = 1.0;
		
		public double fishWeight		{ get { return m_fishWeight;		}	set { m_fishWeight = value;		} }
		public double speciesStrength	{ get { return m_speciesStrength;	}	set { m_speciesStrength = value;} }
		public double speciesAggressiveness	{ get { return m_speciesAggressiveness;	}	set { m_speciesAggressiveness = value;} }

		public double rodPower			{ get { return m_rodPower;			}	set { m_rodPower = value; } }
		public double rodAction			{ get { return m_rodAction;			}	set { m_rodAction = value; } }

		public double reelDrag			{ get { return m_reelDrag;			}	set { m_reelDrag = value; } }
		public double lineStrength		{ get { return m_lineStrength;		}	set { m_lineStrength = value;} }

		public double startingLineLength{ get { return m_startingLineLength;} 	set { m_startingLineLength = value;} }
		public double startingFishStrenght { get { return m_startingFishStrength;} 	set { m_startingFishStrength = value;} }
	}
}
