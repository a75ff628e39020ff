using System;

using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
  /// <summary>
  /// Used to store plant in user profile.
  /// </summary>
  public class UPPlant
  {
    /// <summary>
    /// Raw plant saved in the profile; the setters below keep it in step with the typed fields.
    /// </summary>
    private readonly JMPlant m_plantRaw;

    /// <summary>
    /// Set with SetSlot
    /// </summary>
    private PlantSlot m_slot;

    /// <summary>
    /// Set with SetType
    /// </summary>
    private Plant m_type;

    /// <summary>
    /// Only set by the raw-data constructor; SetSlot(int) uses it to look up the slot, so it can
    /// run only on plants built that way.
    /// </summary>
    private BaseMap m_baseMap;

    /// <summary>
    /// Initializes a new instance of the <see cref="SocialFishing.UserProfile.UPPlant"/> class.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="slot">Slot.</param>
    public UPPlant(Plant type, PlantSlot slot)
    {
      m_plantRaw = new JMPlant
      {
        type = type.XmlModel.id,
        slot = slot.XmlModel.Index,
      };

      m_type = type;
      m_slot = slot;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SocialFishing.UserProfile.UPPlant"/> class.
    /// </summary>
    /// <param name="plantRaw">Plant raw.</param>
    /// <param name="baseMap">Base map.</param>
    public UPPlant(JMPlant plantRaw, BaseMap baseMap)
    {
      m_baseMap = baseMap;
      m_plantRaw = plantRaw;
      SetType(plantRaw.type);
      SetSlot(plantRaw.slot);
    }

    #region Public Methods and Properties

    /// <summary>
    /// Gets the plant raw.
    /// </summary>
    /// <value>The plant raw.</value>
    public JMPlant PlantRaw
    {
      get { return m_plantRaw; }
    }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    public Plant Type
    {
      get
      {
        return m_type;
      }

      set
      {
        SetType(value);
      }
    }

    /// <summary>
    /// Gets or sets the slot.
    /// </summary>
    /// <value>The slot.</value>
    public PlantSlot Slot
    {
      get
      {
        return m_slot;
      }

      set
      {
        SetSlot(value);
      }
    }


    #endregion

    #region Private Methods

    /// <summary>
    /// Resolves the type from the catalog and stores its id in the raw record.
    /// </summary>
    void SetType(string plantTypeId)
    {
      m_type = CatalogManager.Shared.PlantsManager.GetPlant(plantTypeId);
      m_plantRaw.type = plantTypeId;
    }

    void SetType(Plant plantType)
    {
      m_type = plantType;
      m_plantRaw.type = plantType.XmlModel.id;
    }

    /// <summary>
    /// Resolves the slot by index on the base map and stores the index in the raw record.
    /// </summary>
    void SetSlot(int slotIndex)
    {
      m_slot = m_baseMap.GetPlantSlot(slotIndex);
      m_plantRaw.slot = slotIndex;
    }

    /// <summary>
    /// Stores the slot and writes its index into the raw record.
    /// </summary>
    void SetSlot(PlantSlot slot)
    {
      m_slot = slot;
      m_plantRaw.slot = slot.XmlModel.Index;
    }

    #endregion
  }
}
