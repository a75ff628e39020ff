/*
 * Turns event records from the server into typed event objects. ParseEvent reads a JMEvent's type
 * code, checks that the parameters that type needs are present, and wraps the record in the
 * matching UPEvent subclass, logging and returning null when a check fails or the code is unknown.
 * DeserializeFromObject runs it over a JSON "events" array and drops the nulls. Every subclass
 * keeps the raw JMEvent in EventRaw. Some copy values out once in their constructor, while
 * UPRecordSetEvent and UPAmazonTransactionEvent read and write through to the raw parameters, with
 * timestamps going through UPCachedDateTime.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using System;
using System.Collections.Generic;
using IxleNor;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Copies uuid and parses time once, at construction, so later changes to the raw record are
    /// not seen; ParseEvent has checked that both are non-null before this runs.
    /// </summary>
    public class UPLoginEvent : UPEvent
    {
        public UPLoginEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            UUID = eventRaw.@params.uuid;
            Time = StringConverter.GetInstance().String2DateTime(eventRaw.@params.time);
        }

        public DateTime Time { get; private set; }
        public string UUID { get; private set; }

        public override string ToString()
        {
            return base.ToString() + "/" + UUID + "/" + Time;
        }
    }

    public class UPRecordSetEvent : UPEvent
    {
        public UPRecordSetEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            // Only wraps the raw time string; it is parsed on the first Timestamp read, not here.
            m_cachedTimestamp = new UPCachedDateTime(()=>EventRaw.@params.time, (x)=>EventRaw.@params.time = x, "EventRaw.@params.time");
        }

        /// <summary>
        /// Builds a new raw record typed RecordSetEvent with empty parameters, then fills it
        /// through the property setters, so every value lands in EventRaw and is serialized with
        /// it.
        /// </summary>
        public UPRecordSetEvent(string ownerId, string buildingUID, string userId, string userName, float result, DateTime timestamp)
            : this(new JMEvent() { type = (int)EventType.RecordSetEvent, @params = new JMEventParams()})
        {
            m_cachedTimestamp = new UPCachedDateTime(() => EventRaw.@params.time, (x) => EventRaw.@params.time = x, "EventRaw.@params.time");

            OwnerId = ownerId;
            BuildingUID = buildingUID;
            UserId = userId;
            UserName = userName;
            Result = result;
            Timestamp = timestamp;
        }

        /// <summary>
        /// These properties read and write the raw parameters directly, with no copy kept in the
        /// object.
        /// </summary>
        public string OwnerId { get { return EventRaw.@params.owner_id; } set { EventRaw.@params.owner_id = value; } }
        public string BuildingUID { get { return EventRaw.@params.building_uid; } set { EventRaw.@params.building_uid = value; } }
        public string UserId { get { return EventRaw.@params.user_id; } set { EventRaw.@params.user_id = value; } }
        public string UserName { get { return EventRaw.@params.user_name; } set { EventRaw.@params.user_name = value; } }
        /// <summary>
        /// Result unwraps a nullable value, so reading it when the raw result is absent throws
        /// InvalidOperationException; ParseEvent rejects such records.
        /// </summary>
        public float Result { get { return EventRaw.@params.result.Value; } set { EventRaw.@params.result = value; } }
        /// <summary>
        /// The setter stores the converter's string form in params.time and drops the cache, so the
        /// next read parses that string back.
        /// </summary>
        public DateTime Timestamp { get { return m_cachedTimestamp.Value; } set { m_cachedTimestamp.Value = value; } }

        UPCachedDateTime m_cachedTimestamp;

        public override string ToString()
        {
            return String.Format("{0}/OwnerId:{1}/BuildingUID:{2}/UserId:{3}/UserName:{4}/Result:{5}/Timestamp:{6}", 
                                                base.ToString(), OwnerId, BuildingUID, UserId, UserName, Result, Timestamp);
        }
    }

    public class UPAmazonTransactionEvent : UPEvent
    {
        public UPAmazonTransactionEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            // As in UPRecordSetEvent, the time string is only wrapped here and parsed on the first
            // PurchaseTime read.
            m_cachedTime = new UPCachedDateTime(() => EventRaw.@params.time, (x) => EventRaw.@params.time = x, "EventRaw.@params.time");
        }

        /// <summary>
        /// Creates a new raw record of type AmazonTransactionEvent and gives it a new random GUID
        /// as its uuid, the field ParseEvent requires on incoming records of this type.
        /// </summary>
        public UPAmazonTransactionEvent(string itemId, int quantity, DateTime purchaseTime)
            : this(new JMEvent() { type = (int)EventType.AmazonTransactionEvent, @params = new JMEventParams() })
        {
            m_cachedTime = new UPCachedDateTime(() => EventRaw.@params.time, (x) => EventRaw.@params.time = x, "EventRaw.@params.time");

            ItemId = itemId;
            Quantity = quantity;
            PurchaseTime = purchaseTime;
            TransactionUUID = Guid.NewGuid().ToString();

            IxleNor.Debug.Assert(Quantity == 1, "Unexpected UPAmazonTransactionEvent quantity, all logic expects Quantity == 1");
        }

        public DateTime PurchaseTime { get { return m_cachedTime.Value; } set { m_cachedTime.Value = value; } }
        public string ItemId { get { return EventRaw.@params.itemId; } set { EventRaw.@params.itemId = value; } }
        /// <summary>
        /// Like Result above, Quantity throws when the raw quantity is null.
        /// </summary>
        public int Quantity { get { return EventRaw.@params.quantity.Value; } set { EventRaw.@params.quantity = value; } }
        public String TransactionUUID { get { return EventRaw.@params.uuid; } set { EventRaw.@params.uuid = value; } }

        UPCachedDateTime m_cachedTime;

        public override string ToString()
        {
            return String.Format("{0}/ItemId:{1}/Quantity:{2}/PurchaseTime:{3}",
                                                base.ToString(), ItemId, Quantity, PurchaseTime);
        }
    }

    public class UPItemPurchasedEvent : UPEvent
    {
        /// <summary>
        /// Copies itemId and unwraps quantity at construction; the Value call throws if quantity is
        /// null, which ParseEvent checks first.
        /// </summary>
        public UPItemPurchasedEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            ItemId = eventRaw.@params.itemId;
            Quantity = eventRaw.@params.quantity.Value;

            IxleNor.Debug.Assert(Quantity == 1, "Unexpected UPItemPurchasedEvent quantity, all logic expects Quantity == 1");
        }

        public string ItemId { get; private set; }
        public int Quantity { get; private set; }

        public override string ToString()
        {
            return base.ToString() + "/" + ItemId + "/" + Quantity;
        }
    }

    public class UPPurchaseFailedEvent : UPEvent
    {
        public UPPurchaseFailedEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            // Error is copied once; ParseEvent has made sure it is not null.
            Error = eventRaw.@params.error;
        }

        public string Error { get; private set; }

        public override string ToString()
        {
            return base.ToString() + "/" + Error;
        }
    }

    public class UPEvent
    {
        /// <summary>
        /// Built-in types run from 1 to 12. Custom types sit just above _customEventTypeOffset,
        /// from 0x401 to 0x408, and IsCustomEvent tells the two ranges apart.
        /// </summary>
        public enum EventType
        {
            LoginEvent = 1,
            ItemPurchasedEvent = 2,
            PurchaseFailedEvent = 3,
            TournamentEvent = 4,
            PromoEvent = 5,
            WhatsNewEvent = 6,
            StartedGlobalTournamentSession = 7,
            GlobalTournaments = 8,
            GlobalTournamentRequestedFish = 9,
            GlobalTournamentCatchedFishResult = 10,
            GlobalTournamentResult = 11,
            CrossPromotionRewardGiven = 12,
            ChatMessageEvent = 0x401,
            FriendRequestEvent = 0x402,
            FriendResponseEvent = 0x403,
            RecordSetEvent = 0x404,
            AmazonTransactionEvent = 0x405,
            FriendRequestRemoveEvent = 0x406,
            FriendRemoveEvent = 0x407,
            GiftEvent = 0x408,
        }

        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(UPEvent));

        private const int _customEventTypeOffset = 0x400;
        
        /// <summary>
        /// Protected, so instances come only from subclasses, created either by ParseEvent or by
        /// their own record-building constructors.
        /// </summary>
        protected UPEvent(JMEvent eventRaw)
        {
            EventRaw = eventRaw;
        }

        protected JMEvent EventRaw { get; set; }

        /// <summary>
        /// Each branch tests the type code against one EventType member, and every member has a
        /// branch. Most branches only require certain raw fields to be non-null, while the global
        /// tournament and cross-promotion types hand the check to a static method on their class. A
        /// failed check or an unmatched code is logged and yields null, which the caller treats as
        /// one skipped event.
        /// </summary>
        public static UPEvent ParseEvent(JMEvent eventRaw)
        {
            if (eventRaw.type == (int)EventType.LoginEvent)
            {
                if (eventRaw.@params.time == null || eventRaw.@params.uuid == null)
                {
                    LOG.Error("Invalid LoginEvent parameters.");
                    return null;
                }
                return new UPLoginEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.ChatMessageEvent)
            {
                if (eventRaw.@params.time == null || eventRaw.@params.message == null)
                {
                    LOG.Error("Invalid ChatMessageEvent parameters.");
                    return null;                    
                }
                return new UPChatMessageEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.TournamentEvent)
            {
                if (eventRaw.@params.dictionary == null)
                {
                    LOG.Error("Invalid TournamentEvent parameters.");
                    return null;
                }
                return new UPTournamentEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.FriendRequestEvent)
            {
                if (eventRaw.@params.user_id == null || eventRaw.@params.user_name == null)
                {
                    LOG.Error("Invalid FriendRequestEvent parameters.");
                    return null;
                }
                return new UPFriendRequestEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.FriendRequestRemoveEvent)
            {
                if (eventRaw.@params.user_id == null)
                {
                    LOG.Error("Invalid FriendRequestRemoveEvent parameters.");
                    return null;
                }
                return new UPFriendRequestRemoveEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.FriendRemoveEvent)
            {
                if (eventRaw.@params.user_id == null || eventRaw.@params.user_name == null)
                {
                    LOG.Error("Invalid FriendRemoveEvent parameters.");
                    return null;
                }
                return new UPFriendRemoveEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.GiftEvent)
            {
                if (eventRaw.@params.user_id == null || eventRaw.@params.itemId == null)
                {
                    LOG.Error("Invalid GiftEvent parameters.");
                    return null;
                }
                return new UPGiftEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.FriendResponseEvent)
            {
                if (eventRaw.@params.user_id == null || eventRaw.@params.user_name == null || eventRaw.@params.accepted == null)
                {
                    LOG.Error("Invalid FriendResponseEvent parameters.");
                    return null;
                }
                return new UPFriendResponseEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.ItemPurchasedEvent)
            {
                if (eventRaw.@params.itemId == null || eventRaw.@params.quantity == null)
                {
                    LOG.Error("Invalid ItemPurchasedEvent parameters.");
                    return null;
                }
                return new UPItemPurchasedEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.PurchaseFailedEvent)
            {
                if (eventRaw.@params.error == null)
                {
                    LOG.Error("Invalid PurchaseFailedEvent parameters.");
                    return null;
                }
                return new UPPurchaseFailedEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.RecordSetEvent)
            {
                if (eventRaw.@params.owner_id == null || eventRaw.@params.building_uid == null ||
                    eventRaw.@params.user_id == null  || eventRaw.@params.user_name == null ||
                    eventRaw.@params.result == null   || eventRaw.@params.time == null)
                {
                    LOG.Error("Invalid RecordSetEvent parameters.");
                    return null;
                }
                return new UPRecordSetEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.AmazonTransactionEvent)
            {
                if (eventRaw.@params.time == null ||
                    eventRaw.@params.itemId == null || eventRaw.@params.quantity == null || eventRaw.@params.uuid == null)
                {
                    LOG.Error("Invalid AmazonTransactionEvent parameters.");
                    return null;
                }
                return new UPAmazonTransactionEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.PromoEvent)
            {
                // Promo times are optional: null or an empty string passes, and only a non-empty
                // string must be a valid date. Example: an empty action_start_time with no end
                // time is accepted, while a non-empty start time that IsValidDateString rejects
                // makes the whole event invalid.
                if (eventRaw.@params.action_enabled == null || eventRaw.@params.action_description == null ||
                    eventRaw.@params.action_title == null || 
                    (eventRaw.@params.action_start_time != null && !eventRaw.@params.action_start_time.Equals(String.Empty) &&
                            !StringConverter.GetInstance().IsValidDateString(eventRaw.@params.action_start_time)) ||
                    (eventRaw.@params.action_end_time != null && !eventRaw.@params.action_end_time.Equals(String.Empty) && 
                            !StringConverter.GetInstance().IsValidDateString(eventRaw.@params.action_end_time))                     )
                {
                    LOG.Error("Invalid PromoEvent parameters.");
                    return null;
                }
                return new UPPromoEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.WhatsNewEvent)
            {
                if (eventRaw.@params.new_version == null || eventRaw.@params.new_changes == null)
                {
                    LOG.Error("Invalid WhatsNewEvent parameters.");
                    return null;
                }
                return new UPWhatsNewEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.GlobalTournaments)
            {
                if (!UPGlobalTournamentsListEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid GlobalTournaments parameters.");
                    return null;
                }
                return new UPGlobalTournamentsListEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.StartedGlobalTournamentSession)
            {
                if (!UPStartedGlobalTournamentSessionEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid StartedGlobalTournamentSession parameters.");
                    return null;
                }
                return new UPStartedGlobalTournamentSessionEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.GlobalTournamentRequestedFish)
            {
                if (!UPGlobalTournamentRequestedFishEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid GlobalTournamentRequestedFish parameters.");
                    return null;
                }
                return new UPGlobalTournamentRequestedFishEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.GlobalTournamentCatchedFishResult)
            {
                if (!UPGlobalTournamentCatchedFishEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid GlobalTournamentCatchedFishResult parameters.");
                    return null;
                }
                return new UPGlobalTournamentCatchedFishEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.GlobalTournamentResult)
            {
                if (!UPGlobalTournamentResultEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid GlobalTournamentResult parameters.");
                    return null;
                }
                return new UPGlobalTournamentResultEvent(eventRaw);
            }
            else if (eventRaw.type == (int)EventType.CrossPromotionRewardGiven)
            {
                if (!UPCrossPromotionRewardGivenEvent.AreEventParametersCorrect(eventRaw))
                {
                    LOG.Error("Invalid CrossPromotionRewardGiven parameters.");
                    return null;
                }
                return new UPCrossPromotionRewardGivenEvent(eventRaw);
            }

            LOG.Error("Unknown event type: " + eventRaw.type);

            return null;
        }

        /// <summary>
        /// JObject.Parse runs outside the try in DeserializeFromObject, so malformed JSON throws to
        /// the caller instead of producing null.
        /// </summary>
        public static UPEvent[] DeserializeFromJSON(String jsonString)
        {
            return DeserializeFromObject(Newtonsoft.Json.Linq.JObject.Parse(jsonString));
        }
        
        public static UPEvent[] DeserializeFromObject(JObject json)
        {
            try
            {
                // Reads the "events" array into JMEvent objects, parses each one and removes the
                // nulls ParseEvent returns for invalid or unknown entries. Example: three records,
                // one with an unknown type, give an array of two.
                var events = JsonClassHelper.ReadArray<JMEvent>(JsonClassHelper.GetJToken<JArray>(json, "events"), JsonClassHelper.ReadStronglyTypedObject<JMEvent>);
                var result = events.CreateList().ConvertAll(x => ParseEvent(x));
                result.RemoveAll(evnt => evnt == null);
                return result.ToArray();
            }
            catch (Exception e)
            {
                // Any exception in the try, including one thrown while parsing a single record,
                // discards the whole batch: it is logged and the method returns null rather than
                // an empty array.
                LOG.Warn("Can not parse user events from the json, exception: " + e);
                LOG.Error("Can not parse user events from the json, json: " + json);
                return null;
            }
        }
                        
        /// <summary>
        /// Serializes EventRaw rather than the subclass properties, by turning it into a dictionary
        /// and encoding that. Only values held in the raw record appear, which is why the
        /// read-through subclasses write their setters straight into it.
        /// </summary>
        public string Serialize2JSON()
        {
            return MiniJSON.JsonEncode((Dictionary<string, object>)HashtableHelper.ConvertObject(EventRaw));
        }

        /// <summary>
        /// Casts the raw integer code, so a code outside EventType still yields a value, which
        /// ToString prints as a number.
        /// </summary>
        public EventType Type
        {
            get { return (EventType)EventRaw.type; }
            private set { EventRaw.type = (int)value; }
        }

        public string ID
        {
            get { return EventRaw.id; }
            private set { EventRaw.id = value; }
        }

        /// <summary>
        /// Uses a strict comparison with 0x400, so the custom codes 0x401 to 0x408 count as custom
        /// and the built-in codes 1 to 12 do not. Example: GiftEvent is 0x408, which is 1032, above
        /// 1024, so it returns true.
        /// </summary>
        public bool IsCustomEvent()
        {
            return (int)Type > _customEventTypeOffset;
        }
        
        public override string ToString()
        {
            return Type + "/" + ID;
        }
    }
}
