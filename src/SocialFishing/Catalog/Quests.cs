/*
 * Turns the quest section of an XML catalog into linked runtime objects. QuestsCatalogManager
 * wraps every XML quest in a Quest keyed by its id. Construction only checks picture settings. The
 * separate SetCrossReferences pass then converts each quest's XML triggers and conditions into
 * typed objects and builds its Reward, resolving ids through the managers of
 * CatalogManager.Shared. That pass runs after every quest exists, because a completed-quest
 * trigger looks other quests up by id. Trigger classes are mostly data-free markers, while Reward
 * also counts the distinct prizes it grants.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using IxleNor;

namespace SocialFishing.Catalog
{
  /// <summary>
  /// A catalog quest whose typed Triggers, Conditions and Reward stay null until SetCrossReferences
  /// has run; only the XML model and the picture checks exist right after construction.
  /// </summary>
  public class Quest
  {
    public XMLModel.Quest XmlModel { get; private set; }
    /// <summary>
    /// Typed as object because the trigger classes share no base type; each slot matches the XML
    /// trigger at the same index.
    /// </summary>
    public object[] Triggers { get; private set; }
    public IQuestCondition[] Conditions { get; private set; }
    public Reward Reward { get; private set; }
    
    /// <summary>
    /// A missing enabled flag counts as enabled, so only an explicit false disables a quest:
    /// EnabledSpecified false gives true whatever Enabled holds, while EnabledSpecified true with
    /// Enabled false gives false.
    /// </summary>
    public bool Enabled { get { return (!XmlModel.EnabledSpecified || XmlModel.Enabled); } }

    /// <summary>
    /// Resolves no links here, so every quest can be built before any quest refers to another.
    /// </summary>
    public Quest(XMLModel.Quest xmlModel)
    {
      XmlModel = xmlModel;

      // The panel picture must be set, its path must use forward slashes only, and the resource
      // manager must be able to load it.
      Debug.Assert(XmlModel.PanelPicture != null, "panelPicture is not set for quest " + xmlModel.Name);
      Debug.Assert(xmlModel.PanelPicture.Path == null || !xmlModel.PanelPicture.Path.Contains("\\"), "Invalid PanelPicture url");
      Debug.Assert(SocialFishing.Resources.ResourceManager.Instance.CanLoadResource(XmlModel.PanelPicture), "PanelPicture not found by url (check register)" + XmlModel.PanelPicture.Path + " for quest " + xmlModel.Name);

      Debug.Assert(xmlModel.Picture.Path == null || !xmlModel.Picture.Path.Contains("\\"), "Invalid Picture url");
      Debug.Assert(SocialFishing.Resources.ResourceManager.Instance.CanLoadResource(XmlModel.Picture), "Picture not found by url (check register)" + XmlModel.Picture.Path + " for quest " + xmlModel.Name);
    }

    /// <summary>
    /// Needs the shared catalog's other managers (client types, inventory, fish species, quests) to
    /// be populated, since triggers, conditions and the reward resolve ids through them. Each call
    /// rebuilds all three properties from the XML model.
    /// </summary>
    public void SetCrossReferences()
    {
      // QT part
      Debug.Assert(XmlModel.Triggers != null, "XmlModel.Triggers != null");
      // The array has one slot per XML trigger; a slot stays null when no branch below assigns it.
      Triggers = new object[XmlModel.Triggers.Length];
      for (var i = 0; i < XmlModel.Triggers.Length; ++i)
      {
        var trigger = XmlModel.Triggers[i];
        if (trigger is XMLModel.CompletedQuestQT)
        {
          Triggers[i] = new CompletedQuestQT(trigger as XMLModel.CompletedQuestQT);
        }
        else if (trigger is XMLModel.InventoryQT)
        {
          Triggers[i] = new InventoryQT(trigger as XMLModel.InventoryQT);
        }
        else if (trigger is XMLModel.LevelQT)
        {
          // Level and neighbour-count triggers keep only their number, while the other typed
          // triggers resolve linked catalog entries from the whole XML object.
          Triggers[i] = new LevelQT((trigger as XMLModel.LevelQT).Level);
        }
        else if (trigger is XMLModel.NeighboursCountQT)
        {
          Triggers[i] = new NeighboursCountQT((trigger as XMLModel.NeighboursCountQT).Count);
        }
        else if (trigger is XMLModel.ClientTypeAppearQT)
        {
          Triggers[i] = new ClientTypeAppearQT(trigger as XMLModel.ClientTypeAppearQT);
        }
        else if (trigger is XMLModel.SpecificQT)
        {
          // Specific triggers carry only an enum value, and each value maps to a parameterless
          // marker class whose type alone identifies the event.
          switch ((trigger as XMLModel.SpecificQT).Type)
          {
            case SocialFishing.Catalog.XMLModel.SpecificQTType.LootCaught:
              Triggers[i] = new LootCaughtQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.FirstSponsorAppears:
              Triggers[i] = new FirstSponsorAppearsQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.MonsterCaught:
              Triggers[i] = new MonsterCaughtQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.NeighbourWithRecordBuilding:
              // This subtype only fails the assertion and assigns nothing, so Triggers[i] remains
              // null.
              Debug.Assert(false, "NeighbourWithRecordBuilding quest trigger is disabled.");
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.SomethingBroken:
              Triggers[i] = new SomethingBrokenQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.TrophyCaught:
              Triggers[i] = new TrophyCaughtQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.WorldMapOpened:
              Triggers[i] = new WorldMapOpenedQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.CountryMapOpened:
              Triggers[i] = new CountryMapOpenedQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.SiteViewOpened:
              Triggers[i] = new SiteViewOpenedQT();
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQTType.NeighborVisited:
              Triggers[i] = new NeighborVisitedQT();
              break;
            default:
              Debug.Assert(false, "Unexpected quest trigger  specific subtype: " + (trigger as XMLModel.SpecificQT).Type);
              break;
          }
        }
        else
        {
          Debug.Assert(false, "Unexpected quest trigger type: " + trigger.GetType());
        }
      }

      // QC part
      Debug.Assert(XmlModel.Conditions != null, "XmlModel.Conditions != null");
      // Popup status and an empty condition list must go together. With 0 conditions and IsPopup
      // true, true ^ true is false and the negation passes; with 0 conditions and IsPopup false,
      // true ^ false is true and the check fails.
      Debug.Assert(!((XmlModel.Conditions.Length == 0) ^ XmlModel.IsPopup), "Quest popup incorrect: " + XmlModel.Name);
      // A non-popup quest needs 1 to 3 conditions. Four conditions on a non-popup give false ^
      // false, which fails, and two conditions on a popup give true ^ true, which also fails.
      Debug.Assert((XmlModel.Conditions.Length > 0 && XmlModel.Conditions.Length <= 3) ^ XmlModel.IsPopup, "Quest (not popup) incorrect conditions number: " + XmlModel.Name + "/" + XmlModel.Conditions.Length);
      // Unlike triggers, conditions share the IQuestCondition interface; slots matching disabled
      // or unknown XML types are left null.
      Conditions = new IQuestCondition[XmlModel.Conditions.Length];
      for (var i = 0; i < XmlModel.Conditions.Length; ++i)
      {
        var condition = XmlModel.Conditions[i];

        if (condition is XMLModel.AddFishToLakeQC)
        {
          Conditions[i] = new AddFishToLakeQC(condition as XMLModel.AddFishToLakeQC);
        }
        else if (condition is XMLModel.AskForHelpQC)
        {
          // Ask-for-help conditions are rejected by assertion and get no runtime object.
          Debug.Assert(false, "Disabled quest condition appeared: " + condition.GetType());
        } 
        else if (condition is XMLModel.BuildBuildingQC)
        {
          Conditions[i] = new BuildBuildingQC(condition as XMLModel.BuildBuildingQC);
        }
        else if (condition is XMLModel.BuyInventoryQC)
        {
          Conditions[i] = new BuyInventoryQC(condition as XMLModel.BuyInventoryQC);
        }
        else if (condition is XMLModel.BuyLakeQC)
        {
          Conditions[i] = new BuyLakeQC(condition as XMLModel.BuyLakeQC);
        }
        else if (condition is XMLModel.AcquireLargeStockOfFishQC)
        {
          Conditions[i] = new AcquireLargeStockOfFishQC(condition as XMLModel.AcquireLargeStockOfFishQC);
        }
        else if (condition is XMLModel.CatchFishesQC)
        {
          Conditions[i] = new CatchFishesQC(condition as XMLModel.CatchFishesQC);
        }
        else if (condition is XMLModel.ClearPlantQC)
        {
          Conditions[i] = new ClearPlantQC(condition as XMLModel.ClearPlantQC);
        }
        else if (condition is XMLModel.CollectBaitsFromBuildingsQC)
        {
          Conditions[i] = new CollectBaitsFromBuildingsQC(condition as XMLModel.CollectBaitsFromBuildingsQC);
        }
        else if (condition is XMLModel.CollectFromBuildingsQC)
        {
          Conditions[i] = new CollectFromBuildingsQC(condition as XMLModel.CollectFromBuildingsQC);
        }
        else if (condition is XMLModel.CompleteFishSpeciesCollectionQC)
        {
          Conditions[i] = new CompleteFishSpeciesCollectionQC(condition as XMLModel.CompleteFishSpeciesCollectionQC);
        }
        else if (condition is XMLModel.CompleteLootsCollectionQC)
        {
          Conditions[i] = new CompleteLootsCollectionQC(condition as XMLModel.CompleteLootsCollectionQC);
        }
        else if (condition is XMLModel.FishSpeciesAmountQC)
        {
          Conditions[i] = new FishSpeciesAmountQC(condition as XMLModel.FishSpeciesAmountQC);
        }
        else if (condition is XMLModel.GetInvitationQC)
        {
          Conditions[i] = new GetInvitationQC(condition as XMLModel.GetInvitationQC);
        }
        else if (condition is XMLModel.GiveGiftsQC)
        {
          Conditions[i] = new GiveGiftsQC(condition as XMLModel.GiveGiftsQC);
        }
        else if (condition is XMLModel.HelpFriendInBuildingsQC)
        {
          Conditions[i] = new HelpFriendInBuildingsQC(condition as XMLModel.HelpFriendInBuildingsQC);
        }
        else if (condition is XMLModel.FishingFriendLakeQC)
        {
          Conditions[i] = new FishingFriendLakeQC(condition as XMLModel.FishingFriendLakeQC);
        }
        else if (condition is XMLModel.VisitFriendQC)
        {
          Conditions[i] = new VisitFriendQC(condition as XMLModel.VisitFriendQC);
        }
        else if (condition is XMLModel.JoinTournamentQC)
        {
          Conditions[i] = new JoinTournamentQC(condition as XMLModel.JoinTournamentQC);
        }
        else if (condition is XMLModel.RemoveFishFromLakeQC)
        {
          Conditions[i] = new RemoveFishFromLakeQC(condition as XMLModel.RemoveFishFromLakeQC);
        }
        else if (condition is XMLModel.RiseReputationQC)
        {
          Conditions[i] = new RiseReputationQC(condition as XMLModel.RiseReputationQC);
        }
        else if (condition is XMLModel.SellInventoryQC)
        {
          Conditions[i] = new SellInventoryQC(condition as XMLModel.SellInventoryQC);
        }
        else if (condition is XMLModel.SellLargeStockOfFishQC)
        {
          Conditions[i] = new SellLargeStockOfFishQC(condition as XMLModel.SellLargeStockOfFishQC);
        }
        else if (condition is XMLModel.ServeClientsQC)
        {
          Conditions[i] = new ServeClientsQC(condition as XMLModel.ServeClientsQC);
        }
        else if (condition is XMLModel.TravelToLocationQC)
        {
          Conditions[i] = new TravelToLocationQC(condition as XMLModel.TravelToLocationQC);
        }
        else if (condition is XMLModel.UpgradeBuildingQC)
        {
          Conditions[i] = new UpgradeBuildingQC(condition as XMLModel.UpgradeBuildingQC);
        }
        else if (condition is XMLModel.UseFishFoodQC)
        {
          Conditions[i] = new UseFishFoodQC(condition as XMLModel.UseFishFoodQC);
        }
        else if (condition is XMLModel.WinTournamentQC)
        {
          Conditions[i] = new WinTournamentQC(condition as XMLModel.WinTournamentQC);
        }
        else if (condition is XMLModel.HasSponsorQC)
        {
          Conditions[i] = new HasSponsorQC(condition as XMLModel.HasSponsorQC);
        }
        else if (condition is XMLModel.HasFishInInventoryQC)
        {
          Conditions[i] = new HasFishInInventoryQC(condition as XMLModel.HasFishInInventoryQC);
        }
        else if (condition is XMLModel.HasInInventoryQC)
        {
          Conditions[i] = new HasInInventoryQC(condition as XMLModel.HasInInventoryQC);
        }
        else if (condition is XMLModel.NoInInventoryQC)
        {
          Conditions[i] = new NoInInventoryQC(condition as XMLModel.NoInInventoryQC);
        }
        else if (condition is XMLModel.NoBuildingQC)
        {
          Conditions[i] = new NoBuildingQC(condition as XMLModel.NoBuildingQC);
        }
        else if (condition is XMLModel.CatchLootQC)
        {
          Conditions[i] = new CatchLootQC(condition as XMLModel.CatchLootQC);
        }
        else if (condition is XMLModel.ClearingFindingsQC)
        {
          Conditions[i] = new ClearingFindingsQC(condition as XMLModel.ClearingFindingsQC);
        }
        else if (condition is XMLModel.BuyFishSpeciesQC)
        {
          Conditions[i] = new BuyFishSpeciesQC(condition as XMLModel.BuyFishSpeciesQC);
        }
        else if (condition is XMLModel.EarnCoinsQC)
        {
          Conditions[i] = new EarnCoinsQC(condition as XMLModel.EarnCoinsQC);
        }
        else if (condition is XMLModel.HasResourceQC)
        {
          Conditions[i] = new HasResourceQC(condition as XMLModel.HasResourceQC);
        }
        else if (condition is XMLModel.HasBuildingQC)
        {
          Conditions[i] = new HasBuildingQC(condition as XMLModel.HasBuildingQC);
        }
        else if (condition is XMLModel.RecordAttemptQC)
        {
          Conditions[i] = new RecordAttemptQC(condition as XMLModel.RecordAttemptQC);
        }
        else if (condition is XMLModel.CompetitonResultQC)
        {
          Conditions[i] = new CompetitonResultQC(condition as XMLModel.CompetitonResultQC);
        }
        else if (condition is XMLModel.FriendCompetitonResultQC)
        {
          Conditions[i] = new FriendCompetitonResultQC(condition as XMLModel.FriendCompetitonResultQC);
        }
        else if (condition is XMLModel.FishWasCaughtQC)
        {
          Conditions[i] = new FishWasCaughtQC(condition as XMLModel.FishWasCaughtQC);
        }
        else if (condition is XMLModel.SpecificQC)
        {
          // Every specific condition class receives the same SpecificQC model, and the Type value
          // alone selects which class is created.
          switch ((condition as XMLModel.SpecificQC).Type)
          {
            case SocialFishing.Catalog.XMLModel.SpecificQCType.FixItem:
              Conditions[i] = new FixItemQC(condition as XMLModel.SpecificQC);
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQCType.HaveNewNeighbour:
              Conditions[i] = new HaveNewNeighbourQC(condition as XMLModel.SpecificQC);
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQCType.HurryByAskingHelp:
              Conditions[i] = new HurryByAskingHelpQC(condition as XMLModel.SpecificQC);
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQCType.WaitEnergyRestoring:
              Conditions[i] = new WaitEnergyRestoringQC(condition as XMLModel.SpecificQC);
              break;
            case SocialFishing.Catalog.XMLModel.SpecificQCType.FishEscaped:
              Conditions[i] = new FishEscapedQC(condition as XMLModel.SpecificQC);
              break;
            default:
              Debug.Assert(false, "Unexpected quest condition  specific subtype: " + (condition as XMLModel.SpecificQC).Type);
              break;
          }
        }
        else
        {
          Debug.Assert(false, "Unexpected quest condition type: " + condition.GetType());
        }
      }

      // Built last, from the quest's XML reward, after triggers and conditions are in place.
      Reward = new Reward(XmlModel.Reward);
    }

    /// <summary>
    /// Produces a tab-indented multi-line dump of id, flags, triggers, conditions and reward. It
    /// must run after SetCrossReferences, because Aggregate throws ArgumentNullException on the
    /// still-null Triggers or Conditions arrays; null slots inside them print as empty text.
    /// </summary>
    public override string ToString()
    {
      var result = this.XmlModel.id + "\n\tName: " + XmlModel.Name +
                   "\n\tIsPopup: " + XmlModel.IsPopup +
                   "\n\tIsControlPoint: " + XmlModel.IsControlPoint +
                   "\n\tTriggers:";
      result = this.Triggers.Aggregate(result, (current, item) => current + "\n\t\t" + item);
      result = result + "\n\tConditions:";
      result = this.Conditions.Aggregate(result, (current, item) => current + "\n\t\t" + item);
      result = result + "\n\tReward:" + Reward;
      return result;
    } 
  }

  public class QuestsCatalogManager
  {
    /// <summary>
    /// Kept so the XML catalog that produced the quests stays reachable from the manager.
    /// </summary>
    private readonly XMLModel.Catalog m_catalog;
    /// <summary>
    /// Maps XML quest id to Quest and is the only store of quests; lookups, index queries and
    /// enumeration all go through it.
    /// </summary>
    private readonly Dictionary<string, Quest> m_questsMap;

    public QuestsCatalogManager(XMLModel.Catalog catalog)
    {
      m_catalog = catalog;
      // Builds every Quest first, which runs each quest's picture checks, and then keys the
      // results by XML id; duplicate ids make ToDictionary throw ArgumentException.
      m_questsMap = ContainerHelper.CreateList(Array.ConvertAll(m_catalog.QuestsCatalog.Quest, item => new Quest(item))).ToDictionary(item => item.XmlModel.id);
    }

    /// <summary>
    /// Runs the linking pass on every quest. Call it once all quests and the other catalog managers
    /// exist, because quests resolve links to each other and to those managers.
    /// </summary>
    public void SetCrossReferences()
    {
      foreach (var quest in this.GetAllQuests())
        quest.SetCrossReferences();
    }

    /// <summary>
    /// After the assertion, an unknown id still throws KeyNotFoundException from the dictionary
    /// indexer.
    /// </summary>
    public Quest GetQuest(string id)
    {
      Debug.Assert(m_questsMap.ContainsKey(id), "Collection of [Quest] must contain requested object with ID: '" + id + "'");
      return m_questsMap[id];
    }

    /// <summary>
    /// Returns the id's position in the dictionary's key enumeration, or -1 from Array.IndexOf when
    /// absent. Dictionary does not guarantee enumeration order, and the keys are copied to a new
    /// array on each call, so the cost is linear.
    /// </summary>
    public int GetQuestIndex(string id)
    {
      Debug.Assert(m_questsMap.ContainsKey(id), "Collection of [Quest] must contain requested object with ID: '" + id + "'");
      return Array.IndexOf(m_questsMap.Keys.ToArray(), id);
    }

    public Quest[] GetAllQuests()
    {
      // Returns a fresh array on each call, so callers may reorder it without touching the map.
      return m_questsMap.Values.ToArray();
    }
  }
  
  /// <summary>
  /// Trigger tied to client types, resolved once from the XML links into ClientType objects through
  /// the shared client type manager.
  /// </summary>
  public class ClientTypeAppearQT
  {
    public ClientType[] ClientTypes { get; private set; }

    public ClientTypeAppearQT(XMLModel.ClientTypeAppearQT clientTypeAppearQT)
    {
      this.ClientTypes =
        Array.ConvertAll(clientTypeAppearQT.ClientTypeLink,
                         client => CatalogManager.Shared.ClientTypeManager.GetClientType(client.id));
    }

    public override string ToString()
    {
      return this.ClientTypes.Aggregate("ClientTypeAppearedQT:\nClientTypes: ",
                                        (current, item) => current + "\n\t" + item.XmlModel.Title);
    }
  }
  
  /// <summary>
  /// Trigger holding the quests it refers to; resolving them by id succeeds only because all quests
  /// are in the map before SetCrossReferences runs.
  /// </summary>
  public class CompletedQuestQT
  {
    public Quest[] Quests { get; private set; }

    public CompletedQuestQT(XMLModel.CompletedQuestQT completedQuestQT)
    {
      // An id missing from the quest map fails inside GetQuest, during the enclosing quest's
      // SetCrossReferences.
      Quests = Array.ConvertAll(completedQuestQT.QuestLink, quest => CatalogManager.Shared.QuestsCatalogManager.GetQuest(quest.id));
    }

    public override string ToString()
    {
      return this.Quests.Aggregate("CompletedQuestQT:\nQuests: ", (current, item) => current + "\n\t" + item.XmlModel.Name);
    }
  }
  
  /// <summary>
  /// Data-free trigger: its type is all SetCrossReferences records, and ToString just returns the
  /// class name for debug dumps.
  /// </summary>
  public class CountryMapOpenedQT
  {
    public override string ToString()
    {
      return "CountryMapOpenedQT";
    }
  }
  
  public class FirstSponsorAppearsQT
  {
    public override string ToString()
    {
      return "FirstSponsorAppearsQT";
    }
  }
  
  /// <summary>
  /// Trigger listing inventory items, resolved through the shared inventory manager from the XML
  /// item links.
  /// </summary>
  public class InventoryQT
  {
    public BaseInventoryItem[] InventoryItems { get; private set; }

    public InventoryQT(XMLModel.InventoryQT inventoryQT)
    {
      InventoryItems = Array.ConvertAll(inventoryQT.InventoryItemLink,
                                        item => CatalogManager.Shared.InventoryManager.GetItem(item.id));
    }

    public override string ToString()
    {
      return this.InventoryItems.Aggregate("InventoryQT:\nInventoryItems: ",
                                           (current, item) => current + "\n\t" + item.Title);
    }
  }
  
  /// <summary>
  /// Holds the level number copied from the XML trigger; nothing here checks its range.
  /// </summary>
  public class LevelQT
  {
    public int Level { get; private set; }

    public LevelQT(int level)
    {
      this.Level = level;
    }

    public override string ToString()
    {
      return "LevelQT: " + this.Level;
    }
  }

  public class LootCaughtQT
  {
    public override string ToString()
    {
      return "LootCaughtQT";
    }
  }
    
  public class MonsterCaughtQT
  {
    public override string ToString()
    {
      return "MonsterCaughtQT";
    }
  }
  
  public class NeighborVisitedQT
  {
    public override string ToString()
    {
      return "NeighborVisitedQT";
    }
  }
  
  public class NeighbourWithRecordBuildingQT
  {
    public override string ToString()
    {
      return "NeighbourWithRecordBuildingQT";
    }
  }
  
  /// <summary>
  /// Holds the neighbour count copied from the XML trigger; nothing here checks its range.
  /// </summary>
  public class NeighboursCountQT
  {
    public int Count { get; private set; }

    public NeighboursCountQT(int count)
    {
      Count = count;
    }

    public override string ToString()
    {
      return "NeighboursCountQT: " + this.Count;
    }
  }
  
  public class SiteViewOpenedQT
  {
    public override string ToString()
    {
      return "SiteViewOpenedQT";
    }
  }
  
  public class SomethingBrokenQT
  {
    public override string ToString()
    {
      return "SomethingBrokenQT";
    }
  }
      
  public class TrophyCaughtQT
  {
    public override string ToString()
    {
      return "TrophyCaughtQT";
    }
  }
    
  public class WorldMapOpenedQT
  {
    public override string ToString()
    {
      return "WorldMapOpenedQT";
    }
  }
  
  /// <summary>
  /// Quest reward combining the scalar amounts kept in the XML model with resolved item packs and
  /// fish species; both arrays are never null after construction.
  /// </summary>
  public class Reward
  {
    public XMLModel.Reward XmlModel { get; private set; }
    public ItemsPack[] InventoryItems { get; private set; }
    public FishSpecies[] FishSpecies { get; private set; }

    public Reward(XMLModel.Reward xmlModel)
    {
      XmlModel = xmlModel;
      // Either a missing fishes block or a missing link list gives an empty array, so Length and
      // Aggregate below never meet null.
      if (XmlModel.Fishes != null && XmlModel.Fishes.FishSpeciesLink != null)
        FishSpecies = Array.ConvertAll(XmlModel.Fishes.FishSpeciesLink, item => CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(item.id));
      else
        FishSpecies = new FishSpecies[0];
      // Each XML item pack is wrapped in its own ItemsPack; a missing block or list gives an empty
      // array, for the same reason as the fish species.
      if (xmlModel.InventoryItems != null && xmlModel.InventoryItems.ItemsPack != null)
        InventoryItems = Array.ConvertAll(xmlModel.InventoryItems.ItemsPack, item => new ItemsPack(item));
      else
        InventoryItems = new ItemsPack[0];
    }

    /// <summary>
    /// Builds a coins-and-money reward with no XML source. The shiners argument is stored in the
    /// Money field, and every other scalar keeps its default.
    /// </summary>
    public Reward(int coins, int shiners)
    {
      XmlModel = new XMLModel.Reward
                 {
                   Coins = coins,
                   Money = shiners,
                 };
      InventoryItems = new ItemsPack[0];
      FishSpecies = new FishSpecies[0];
    }

    /// <summary>
    /// Counts distinct prize kinds rather than amounts: each item pack and fish species adds one,
    /// and each scalar adds one only when positive. For 2 packs, 1 fish, Coins 50, Money 0 and
    /// Expirience 10, the result is 2 + 1 + 1 + 0 + 1 = 5.
    /// </summary>
    public int GetPrizesCount()
    {
      var count = 0;
      count += InventoryItems.Length;
      count += FishSpecies.Length;
      if (XmlModel.Coins > 0)
        count++;
      if (XmlModel.Money > 0)
        count++;
      if (XmlModel.Expirience > 0)
        count++;
      if (XmlModel.Reputation > 0)
        count++;
      if (XmlModel.Stamina > 0)
        count++;
      if (XmlModel.Energy > 0)
        count++;
      return count;
    }

    /// <summary>
    /// Lists all six scalar amounts, zeros included, and then each item pack and fish species on
    /// its own tab-indented line.
    /// </summary>
    public override string ToString()
    {
      var result = "Coins: " + XmlModel.Coins +
                   "\nMoney: " + XmlModel.Money +
                   "\nExpirience: " + XmlModel.Expirience +
                   "\nReputation: " + XmlModel.Reputation +
                   "\nStamina: " + XmlModel.Stamina +
                   "\nEnergy: " + XmlModel.Energy;
      result = InventoryItems.Aggregate(result + "\nInventoryItems: ", (current, item) => current + "\n\t" + item);
      result = FishSpecies.Aggregate(result + "\nFishSpecies: ", (current, item) => current + "\n\t" + item);
      return result;
    }
  }
  
  /// <summary>
  /// Wraps one sex entry of the XML catalog; Name reads straight from the model.
  /// </summary>
  public class SexValue
  {
    public string Name { get { return XmlModel.Name; } }
    public XMLModel.Sex XmlModel { get; private set; }

    public SexValue(XMLModel.Sex xmlModel)
    {
      XmlModel = xmlModel;
    }

    public override string ToString()
    {
      // Prints the XML id, not the display name.
      return XmlModel.id;
    }
  }
}
