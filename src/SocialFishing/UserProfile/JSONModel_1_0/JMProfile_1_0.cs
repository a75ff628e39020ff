/*
 * Holds one player profile in the 1.0 JSON layout as public fields, and can build it three ways:
 * empty with initial values, copied from another instance, or read key by key from a Newtonsoft
 * JObject. The JObject constructor sends every key through JsonClassHelper. Scalars go through
 * GetJToken<JValue> and then ReadString or ReadInteger. Nested objects go through
 * GetJToken<JObject> and ReadStronglyTypedObject. Arrays go through GetJToken<JArray> and
 * ReadArray with a per-element reader, and ContainerHelper.CreateList turns the result into a
 * List. Both filling constructors assert that the name is neither null nor empty, while the
 * parameterless one leaves it null.
 */
namespace SocialFishing.UserProfile.JSONModel_1_0 {
/// <summary>
/// Every member is a public field whose name matches its JSON key exactly, so renaming a field
/// breaks nothing by itself, but the key string passed to GetJToken in the JObject constructor must
/// be kept in step by hand.
/// </summary>
public class JMProfile_1_0
{
  /// <summary>
  /// Read from the "format_version" key as a plain string; nothing in this class compares or checks
  /// it.
  /// </summary>
  public string format_version = default(string);
  /// <summary>
  /// Stored as a 32-bit int read through ReadInteger, so any time or count kept here must fit in
  /// int's range.
  /// </summary>
  public int timestamp = default(int);
  public string name = default(string);
  public int level = default(int);
  public int attraction = default(int);
  public int experience = default(int);
  public int reputation = default(int);
  public int money = default(int);
  public int coins = default(int);
  /// <summary>
  /// Read with ReadString like the other "last..." fields, so these hold text as it appears in the
  /// JSON, not parsed dates or objects.
  /// </summary>
  public string lastVisited = default(string);
  public int visitedDaysInRow = default(int);
  public string lastPlant = default(string);
  public string lastClient = default(string);
  public string last_friend_action_time = default(string);
  /// <summary>
  /// Energy and stamina use the same JMEnergy type and are read the same way from their own keys,
  /// "energy" and "stamina".
  /// </summary>
  public SocialFishing.UserProfile.JSONModel.JMEnergy energy = new SocialFishing.UserProfile.JSONModel.JMEnergy();
  public SocialFishing.UserProfile.JSONModel.JMEnergy stamina = new SocialFishing.UserProfile.JSONModel.JMEnergy();
  /// <summary>
  /// Each collection field starts as an empty list, so a profile made with the parameterless
  /// constructor can be added to at once without null checks. The copy constructor relies on these
  /// lists being non-null in its source, since the List constructor throws ArgumentNullException
  /// for a null collection.
  /// </summary>
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFish> fishes = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFish>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes> fishes_stock = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLoot> loots = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLoot>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMItem> items = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMItem>();
  public System.Collections.Generic.List<string> sponsors = 
    new System.Collections.Generic.List<string>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriend> friends = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriend>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriendRequest> friend_requests = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriendRequest>();
  public SocialFishing.UserProfile.JSONModel.JMField field = new SocialFishing.UserProfile.JSONModel.JMField();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLake> lakes = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLake>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFishingLocation> locations = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFishingLocation>();
  public SocialFishing.UserProfile.JSONModel.JMEquippedItems equipped = 
    new SocialFishing.UserProfile.JSONModel.JMEquippedItems();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMClient> clients = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMClient>();
  public SocialFishing.UserProfile.JSONModel.JMStats stats = 
    new SocialFishing.UserProfile.JSONModel.JMStats();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLastTournament> last_tournaments = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLastTournament>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMTournament> tournaments = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMTournament>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuest> quests = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuest>();
  public System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuestCompleted> quests_completed = 
    new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuestCompleted>();
  public System.Collections.Generic.List<string> app_versions = 
    new System.Collections.Generic.List<string>();
  
  /// <summary>
  /// Keeps only the field initializers. Strings are null and ints are zero here, so the name
  /// assertion the other constructors make does not hold for a profile built this way until name is
  /// set.
  /// </summary>
  public JMProfile_1_0()
  {
  }
  
  
  /// <summary>
  /// The source must not be null, because its fields are read directly. Every list field gets a new
  /// List holding the same elements, so adding to or removing from either profile's lists leaves
  /// the other's lists unchanged. The elements themselves, and energy, stamina, field, stats and
  /// equipped, are assigned as they are. If those types are classes, both profiles refer to the
  /// same objects.
  /// </summary>
  public JMProfile_1_0(JMProfile_1_0 profile)
  {
    // The null check comes before Clone because calling Clone on a null string would throw. A null
    // in the source stays null in the copy.
    format_version = (profile.format_version == null) ? null : (string) profile.format_version.Clone();
    timestamp = profile.timestamp;
    name = (profile.name == null) ? null : (string) profile.name.Clone();
    // Checked after copying, so a source whose name was never set, as with the parameterless
    // constructor, trips this assertion. For example, a source with name null or "" fails it.
    IxleNor.Debug.Assert((name != null && !name.Equals(string.Empty)), "User name must not be empty!");
    level = profile.level;
    attraction = profile.attraction;
    experience = profile.experience;
    reputation = profile.reputation;
    money = profile.money;
    coins = profile.coins;
    lastVisited = (profile.lastVisited == null) ? null : (string) profile.lastVisited.Clone();
    visitedDaysInRow = profile.visitedDaysInRow;
    lastPlant = (profile.lastPlant == null) ? null : (string) profile.lastPlant.Clone();
    lastClient = (profile.lastClient == null) ? null : (string) profile.lastClient.Clone();
    last_friend_action_time = (profile.last_friend_action_time == null) ? null : (string) profile.last_friend_action_time.Clone();
    // Plain assignment, unlike the lists below, so no new JMEnergy, JMField, JMStats or
    // JMEquippedItems is created here.
    energy = profile.energy;
    stamina = profile.stamina;
    // List<T>(IEnumerable<T>) copies the entries in their original order. For example, a source
    // with three fishes yields a new list of those same three entries.
    fishes = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFish>(profile.fishes);
    field = profile.field;
    stats = profile.stats;
    equipped = profile.equipped;
    
    // This and the list copies that follow all use the same pattern, a new list over the source
    // list, and keep each entry's position.
    fishes_stock = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes>(profile.fishes_stock);
    loots = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLoot>(profile.loots);
    items = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMItem>(profile.items);
    sponsors = new System.Collections.Generic.List<string>(profile.sponsors);
    friends = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriend>(profile.friends);
    friend_requests = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFriendRequest>(profile.friend_requests);
    lakes = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLake>(profile.lakes);
    locations = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMFishingLocation>(profile.locations);
    
    clients = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMClient>(profile.clients);
    last_tournaments = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMLastTournament>(profile.last_tournaments);
    tournaments = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMTournament>(profile.tournaments);
    quests = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuest>(profile.quests);
    quests_completed = new System.Collections.Generic.List<SocialFishing.UserProfile.JSONModel.JMQuestCompleted>(profile.quests_completed);
    app_versions = new System.Collections.Generic.List<string>(profile.app_versions);
  }

/// <summary>
/// Fills every field from obj using the key names written below. Field initializers run before this
/// body, and each assignment here then replaces the initial value. What a missing or mistyped key
/// yields depends on the JsonClassHelper readers, not on this constructor.
/// </summary>
public JMProfile_1_0(Newtonsoft.Json.Linq.JObject obj)
{
  // GetJToken<JValue> picks the token under the key as a JValue, and ReadString turns it into the
  // field's string. Each scalar field below repeats this two-step pattern, using ReadInteger for
  // int fields.
  format_version = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "format_version")
      );
  timestamp = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "timestamp")
      );
  name = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "name")
      );
  // Placed right after name is read and before any other field, so a profile without a usable name
  // is caught before the rest of the object is parsed.
  IxleNor.Debug.Assert((name != null && !name.Equals(string.Empty)), "User name must not be empty!");
  level = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "level")
      );
  attraction = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "attraction")
      );
  experience = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "experience")
      );
  reputation = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "reputation")
      );
  money = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "money")
      );
  coins = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "coins")
      );
  lastVisited = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "lastVisited")
      );
  // visitedDaysInRow is read as an int like the other counters. Nothing here links it to
  // lastVisited, so the two are only as consistent as the JSON itself.
  visitedDaysInRow = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "visitedDaysInRow")
      );
  lastPlant = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "lastPlant")
      );
  lastClient = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "lastClient")
      );
  last_friend_action_time = JsonCSharpClassGenerator.JsonClassHelper.ReadString(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "last_friend_action_time")
      );

  // Nested objects are fetched as JObject and handed to ReadStronglyTypedObject<T>, which builds
  // the typed value. The result replaces the JMEnergy created by the field initializer.
  energy = JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMEnergy>(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JObject>(obj, "energy")
      );
  stamina = JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMEnergy>(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JObject>(obj, "stamina")
      );

  // The array pattern has three arguments. The first is the JArray under the key. The second is
  // the per-element reader, passed as a method group. The third is the array type to produce.
  // CreateList then wraps the resulting JMFish array in a List so the field keeps its List type.
  fishes = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMFish>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMFish>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "fishes"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMFish>,
            typeof(SocialFishing.UserProfile.JSONModel.JMFish[])
          )
      );
  // fishes_stock reuses the fishes pattern with JMLargeStockOfFishes as both the element reader's
  // type and the array type. The three must agree, or ReadArray is handed a reader and array type
  // for different elements.
  fishes_stock = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "fishes_stock"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes>,
            typeof(SocialFishing.UserProfile.JSONModel.JMLargeStockOfFishes[])
          )
      );
  loots = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMLoot>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMLoot>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "loots"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMLoot>,
            typeof(SocialFishing.UserProfile.JSONModel.JMLoot[])
          )
      );
  items = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMItem>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMItem>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "items"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMItem>,
            typeof(SocialFishing.UserProfile.JSONModel.JMItem[])
          )
      );
  // Elements here are bare JSON strings rather than objects, so ReadString serves as the element
  // reader in place of ReadStronglyTypedObject, with string[] as the array type.
  sponsors = IxleNor.ContainerHelper.CreateList<string>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<string>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "sponsors"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadString,
            typeof(string[])
          )
      );
  // Friends and friend requests come from two separate keys. The parse neither matches nor removes
  // duplicates between them.
  friends = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMFriend>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMFriend>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "friends"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMFriend>,
            typeof(SocialFishing.UserProfile.JSONModel.JMFriend[])
          )
      );
  friend_requests = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMFriendRequest>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMFriendRequest>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "friend_requests"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMFriendRequest>,
            typeof(SocialFishing.UserProfile.JSONModel.JMFriendRequest[])
          )
      );
      
  // stats is read before field even though it is declared after it. Each read looks only at its
  // own key in obj, so the order of these assignments does not change the result.
  stats = JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMStats>(
          JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JObject>(obj, "stats")
        );
  field = JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMField>(
        JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JObject>(obj, "field")
      );
  // lakes and locations are separate arrays from separate keys, and nothing here cross-links their
  // entries.
  lakes = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMLake>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMLake>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "lakes"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMLake>,
            typeof(SocialFishing.UserProfile.JSONModel.JMLake[])
          )
      );
  locations = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMFishingLocation>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMFishingLocation>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "locations"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMFishingLocation>,
            typeof(SocialFishing.UserProfile.JSONModel.JMFishingLocation[])
          )
      );
  // equipped is read as one object rather than an array, matching its single JMEquippedItems
  // field.
  equipped = JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMEquippedItems>(
          JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JObject>(obj, "equipped")
        );
  clients = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMClient>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMClient>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "clients"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMClient>,
            typeof(SocialFishing.UserProfile.JSONModel.JMClient[])
          )
      );
      
  // last_tournaments and tournaments have different element types, JMLastTournament and
  // JMTournament, so each needs its own reader and array type even though they are read the same
  // way.
  last_tournaments = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMLastTournament>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMLastTournament>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "last_tournaments"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMLastTournament>,
            typeof(SocialFishing.UserProfile.JSONModel.JMLastTournament[])
          )
      );
  tournaments = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMTournament>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMTournament>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "tournaments"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMTournament>,
            typeof(SocialFishing.UserProfile.JSONModel.JMTournament[])
          )
      );
  quests = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMQuest>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMQuest>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "quests"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMQuest>,
            typeof(SocialFishing.UserProfile.JSONModel.JMQuest[])
          )
      );
  // Completed quests live in their own key and type apart from quests. The parser does not move
  // entries between the two lists.
  quests_completed = IxleNor.ContainerHelper.CreateList<SocialFishing.UserProfile.JSONModel.JMQuestCompleted>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<SocialFishing.UserProfile.JSONModel.JMQuestCompleted>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "quests_completed"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<SocialFishing.UserProfile.JSONModel.JMQuestCompleted>,
            typeof(SocialFishing.UserProfile.JSONModel.JMQuestCompleted[])
          )
      );
  // The last field read, using the same string-array pattern as sponsors. Adding a new field means
  // declaring it above, reading it here, and copying it in the copy constructor, or the field
  // keeps its initial value on that path.
  app_versions = IxleNor.ContainerHelper.CreateList<string>(
        JsonCSharpClassGenerator.JsonClassHelper.ReadArray<string>(
            JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "app_versions"),
            JsonCSharpClassGenerator.JsonClassHelper.ReadString,
            typeof(string[])
          )
      );
}
}
}
