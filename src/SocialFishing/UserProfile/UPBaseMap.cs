/*
 * Common part of a map in the user profile. It keeps the raw JSON map and exposes its buildings
 * and plants as collections keyed by the slot index each item occupies, pairing every wrapper with
 * the raw entry it edits. There are two ways to build it: the full constructor wraps the existing
 * raw entries, while the parameterless constructor must be followed by InitBaseMap before
 * Buildings or Plants are touched. Subclasses supply the catalog map through GetBaseMap.
 */
using System;

using SocialFishing;
using System.Collections.Generic;
using System.Linq;

using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	/// <summary>
	/// Base for any map. 
	/// </summary>
	public abstract class UPBaseMap
	{
		private JMBaseMap m_baseMapRaw;

		#region Constructors

		public UPBaseMap (JMBaseMap baseMapRaw, BaseMap baseMap)
		{
			m_baseMapRaw = baseMapRaw;
			// Each raw building is wrapped together with the catalog map so the wrapper can
			// resolve its slot. The raw list itself is passed as well, and objectConverter maps a
			// wrapper back to its raw entry.
			Buildings = new UPIrreplaceableIndentifiedCollection<UPBuilding, JMBuilding, int> (
				objects : new List<UPBuilding>(m_baseMapRaw.buildings.ConvertAll<UPBuilding>(x => new UPBuilding(x, baseMap))),
				rawObjects : m_baseMapRaw.buildings,
				objectConverter : x => x.BuildingRaw,
				identifierGetter : x => x.Slot.XmlModel.Index);
			Plants = new UPIrreplaceableIndentifiedCollection<UPPlant, JMPlant, int> (
				objects: new List<UPPlant>(m_baseMapRaw.plants.ConvertAll<UPPlant>(x => new UPPlant(x, baseMap))),
				rawObjects : m_baseMapRaw.plants,
				objectConverter: x => x.PlantRaw,
				identifierGetter : x => x.Slot.XmlModel.Index);
		}

    public UPBaseMap()
    {
    }

    public void InitBaseMap(JMBaseMap baseMapRaw)
    {
      m_baseMapRaw = baseMapRaw;
      // Here the wrapper lists start empty whatever the raw lists hold, while the raw lists
      // themselves are shared as they are.
      Buildings = new UPIrreplaceableIndentifiedCollection<UPBuilding, JMBuilding, int>(
        objects: new List<UPBuilding>(),
        rawObjects: m_baseMapRaw.buildings,
        objectConverter: x => x.BuildingRaw,
        identifierGetter: x => x.Slot.XmlModel.Index);
      Plants = new UPIrreplaceableIndentifiedCollection<UPPlant, JMPlant, int>(
        objects: new List<UPPlant>(),
        rawObjects: m_baseMapRaw.plants,
        objectConverter: x => x.PlantRaw,
        identifierGetter: x => x.Slot.XmlModel.Index);
    }

		#endregion
		#region Public Methods and Properties

    /// <summary>
    /// Gets the actual catalog map.
    /// </summary>
    /// <returns>The actual catalog map.</returns>
    public abstract BaseMap GetBaseMap();

		/// <summary>
		/// Gets the identified collection of buildings in the lake.
		/// </summary>
		/// <value>The buildings.</value>
		public UPIrreplaceableIndentifiedCollection<UPBuilding, JMBuilding, int> Buildings {
			get; private set;
		}

		/// <summary>
		/// Gets the identified collection of plants in the lake.
		/// </summary>
		/// <value>The plants.</value>
		public UPIrreplaceableIndentifiedCollection<UPPlant, JMPlant, int> Plants {
			get; private set;
		}
		#endregion
	}
}
