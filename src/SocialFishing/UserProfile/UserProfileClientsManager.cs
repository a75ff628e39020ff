using System;
using System.Linq;
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;
using IxleNor;
using log4net;

namespace SocialFishing.UserProfile
{
	public class UserProfileClientsManager
	{
		private UserProfileManager m_manager;
		private TimeSpan m_updatePeriod;

		public UserProfileClientsManager(UserProfileManager manager)
		{
			m_manager = manager;
			LOG.Info("UserProfileClientsManager():1");
			// Parsed once at construction. A malformed constant makes TimeSpan.Parse throw and
			// stops the manager from being created.
			m_updatePeriod = TimeSpan.Parse(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.clients_update_period"));
			LOG.Info("UserProfileClientsManager():2");
		}

		private static readonly ILog LOG =
			LogManager.GetLogger(typeof(UserProfileClientsManager));

	    public UPProfile Profile { get; set; }

	    /// <summary>
	    /// Calculates the maximum capacity of the clients queue as a sum of capacities reported by all present buildings.
	    /// </summary>
	    /// <returns>The maximum number of clients that player can tolerate.</returns>
	    public int GetClientsMaximumCount()
	    {
	        var count = 0;
	        Action<UPBuilding> buildingsTraverser = delegate(UPBuilding building)
	        {
	            foreach (object ability in building.Type.Abilities)
	            {
	                if (ability is MaximumClientsBonus)
	                {
	                    count += ((MaximumClientsBonus) ability).Value;
	                }
	            }
	        };

	        foreach (var building in Profile.Field.Buildings.Objects)
	        {
	            buildingsTraverser(building);
	        }

	        foreach (var lakestate in Profile.Lakes.Objects)
	        {
	            foreach (var building in lakestate.Buildings.Objects)
	            {
	                buildingsTraverser(building);
	            }
	        }
	        return count;
	    }

	    /// <summary>
	    /// Calculates the count of clients in the queue.
	    /// </summary>
	    public int GetClientsCount()
	    {
	        // Each UPClient groups clients of one type, so this sums their counts rather than
	        // counting entries.
	        return Profile.Clients.Objects.Aggregate(0, (sum, client) => sum + client.Count);
	    }

	   
	    /// <summary>
	    /// Counts the client types unlocked by the current attraction, so the level is 0 when none
	    /// are unlocked.
	    /// </summary>
	    public int GetAttractionLevel()
	    {
	        var clientTypes = CatalogManager.Shared.ClientTypeManager.GetAllClientTypes();
	        var resultClients = Array.FindAll(clientTypes, clientType => clientType.XmlModel.MinimumAttraction <= Profile.Attraction);

	        return resultClients.Length;
	    }

	    public int GetAttractionLevelMinValue()
	    {
	        var clientTypes = CatalogManager.Shared.ClientTypeManager.GetAllClientTypes();
	        var resultClients = Array.FindAll(clientTypes, clientType => clientType.XmlModel.MinimumAttraction <= Profile.Attraction);

	        // Throws when no client type is unlocked, because Max is called on an empty sequence.
	        return resultClients.Max(clientType => clientType.XmlModel.MinimumAttraction);
	    }

	    public int GetAttractionLevelMaxValue()
	    {
	        var clientTypes = CatalogManager.Shared.ClientTypeManager.GetAllClientTypes();
	        var resultClients = Array.FindAll(clientTypes, clientType => clientType.XmlModel.MinimumAttraction > Profile.Attraction);
	        // Returns -1 when the player has already unlocked every client type, meaning there is
	        // no next threshold.
	        if (resultClients.Length == 0)
	            return -1;
	        return resultClients.Min(clientType => clientType.XmlModel.MinimumAttraction);
	    }

	    public Asset GetAttractionLevelPicture(int minAttractionLevel)
	    {
	        var clientTypes = CatalogManager.Shared.ClientTypeManager.GetAllClientTypes();
	        // Throws a null reference if no client type has exactly this MinimumAttraction.
	        var resultClient = Array.Find(clientTypes, clientType => clientType.XmlModel.MinimumAttraction == minAttractionLevel);

	        return resultClient.XmlModel.AttractionLevelPicture;
	    }


	    /// <summary>
	    /// Adds client of specified type to queue and updates the time
	    /// of the next client.
	    /// </summary>
	    /// <param name="clientType">
	    /// A <see cref="ClientType"/>
	    /// </param>
	    public void PutNewClient(ClientType clientType)
	    {
	        LOG.Debug("PutNewClient: " + clientType.XmlModel.id);

	        UserProfileManager.GetInstance().BeginUpdate();

	        // Clients of the same type are stacked into one entry keyed by the type id.
	        if (Profile.Clients.IsObjectExists(clientType.XmlModel.id))
	        {
	            Profile.Clients.GetObjectByIdentifier(clientType.XmlModel.id).Count++;
	        }
	        else
	        {
	            Profile.Clients.AddObject(new UPClient(clientType));
	        }

	        // Resolving LastClient.
	        // If clients count equals max then LastClient equals to MaxValue
	        // otherwise it equals to current time.
	        if (GetClientsMaximumCount() > GetClientsCount())
	        {
	            var lastClientDateTime = Profile.LastClient;

	            // A LastClient in the future, such as MaxValue from a full queue, restarts the
	            // schedule from now. Otherwise the schedule advances by exactly one period, so
	            // clients that arrived while the player was offline keep their spacing.
	            if (lastClientDateTime.Ticks > MainTimer.Now.Ticks)
	                Profile.LastClient = MainTimer.Now;
	            else
	                Profile.LastClient = Profile.LastClient.AddTicks(m_updatePeriod.Ticks);
	        }
	        else
	        {
	            // MaxValue stops generation until a client is served or the queue is restarted.
	            Profile.LastClient = DateTime.MaxValue;
	        }
	        LOG.Debug("PutNewClient: new LastClient time value: " + Profile.LastClient);

	        UserProfileManager.GetInstance().UpdateProfile();
	        UserProfileManager.GetInstance().EndUpdate();
	    }

	    /// <summary>
	    /// Serves client, gives the reward and removes him from queue.
	    /// </summary>
	    /// <param name="clientType">
	    /// A <see cref="ClientType"/>
	    /// </param>
	    /// <param name="rewardEventIndex">
	    /// Index of the possible event whose reward is given, or -1 for the default reward.
	    /// </param>
	    public void ServeClient(ClientType clientType, int rewardEventIndex)
	    {
	        LOG.Debug("ServeClient: " + clientType.XmlModel.id);

	        Reward reward;
	        // An index of -1 selects the default reward. Any other index must be valid for
	        // PossibleEvents, or an exception is thrown before the update begins.
	        if (rewardEventIndex == -1)
	        {
	            reward = clientType.Reward;
	        }
	        else
	        {
	            reward = clientType.PossibleEvents[rewardEventIndex];
	        }

	        UserProfileManager.GetInstance().BeginUpdate();

	        // Remove client.
	        Debug.Assert(
	            Profile.Clients.IsObjectExists(clientType.XmlModel.id) && Profile.Clients.GetObjectByIdentifier(clientType.XmlModel.id).Count > 0);
	        // The entry is removed when its count reaches 0, so no entry with a zero count is
	        // kept.
	        Profile.Clients.GetObjectByIdentifier(clientType.XmlModel.id).Count--;
	        if (Profile.Clients.GetObjectByIdentifier(clientType.XmlModel.id).Count == 0)
	        {
	            Profile.Clients.RemoveObjectByIdentifier(clientType.XmlModel.id);
	        }

	        // Reward.
	        m_manager.Inventory.ReceiveReward(reward);

	        // Each serve costs exactly 1 energy, regardless of the reward.
	        UserProfileManager.GetInstance().Resource.ChangeEnergy(-ProfileManagerConstants.EnergyCostForServeClient);

	        // Resolving LastClient.
	        // During serving queue can be changed so it really have to check.
	        if (GetClientsMaximumCount() - GetClientsCount() == 1)
	        {
	            Profile.LastClient = MainTimer.Now;
	        }
	        LOG.Debug("ServeClient: new LastClient time value: " + Profile.LastClient);

	        GameEventsManager.SharedInstance.OnClientWasServed(clientType, reward);

	        UserProfileManager.GetInstance().UpdateProfile();
	        UserProfileManager.GetInstance().EndUpdate();
	    }

	    /// <summary>
	    /// Starts or stops the clients generation depending on the free space in the queue.
	    /// </summary>
	    public void StartOrStopClientsGeneration()
	    {
	        LOG.Debug("StartClientsGeneration: " + Profile.LastClient);

	        // Unlike PutNewClient, this never advances the timer. It only pulls a future time back
	        // to now, or stops generation when the queue is full.
	        if (GetClientsMaximumCount() > GetClientsCount())
	        {
	            var lastClientDateTime = Profile.LastClient;

	            if (lastClientDateTime.Ticks > MainTimer.Now.Ticks)
	                Profile.LastClient = MainTimer.Now;
	        }
	        else
	        {
	            Profile.LastClient = DateTime.MaxValue;
	        }
	        LOG.Debug("StartOrStopClientsGeneration new LastClient time value: " + Profile.LastClient);

	        UserProfileManager.GetInstance().UpdateProfile();
	    }
	}
}
