/*
 * Runs the fishery's clients panel. Create reads the arrival period from a catalog constant, shows
 * the saved queue and starts or stops generation. Each frame, Update first matches the queue's
 * room to the buildings. It then adds a weighted random unlocked client once a full period has
 * passed since the profile's last client, or otherwise reports progress to the GUI in quarter
 * steps. m_maximumCount and m_progressStep hold what was last shown, so the GUI is only called on
 * a change.
 */
using System;
using System.Linq;
using log4net;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// The clients of the player's fishery on the clients panel: the queue holds as many as the
/// buildings allow; while there is room a client arrives each period (an unlocked client type,
/// chosen by its number coefficient), the one on the way showing its progress. Clicking a client
/// serves it for energy and shows its reward (at the type's event chance one of its possible events).
/// </summary>
public class ClientsLogicHelper : MonoBehaviour
{
    static ILog LOG = LogManager.GetLogger(typeof(ClientsLogicHelper));

    private ClientsGUIDirector m_guiDirector;
    private TimeSpan m_period;
    /// <summary>
    /// Room last sent to the GUI; Update compares it to the live count so a building change resizes
    /// the panel and restarts or stops generation.
    /// </summary>
    private int m_maximumCount = -1;
    /// <summary>
    /// Quarter of the period last reported, 0 to 4; -1 makes the next Update report progress again.
    /// </summary>
    private int m_progressStep = -1;

    public static ClientsLogicHelper Create(ClientsGUIDirector guiDirector)
    {
        ClientsLogicHelper helper = new GameObject("ClientsLogicHelper").AddComponent<ClientsLogicHelper>();
        helper.m_guiDirector = guiDirector;
        helper.m_period = TimeSpan.Parse(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.clients_update_period"));
        helper.ShowClients();
        return helper;
    }

    private UserProfileManager Manager
    {
        get { return UserProfileManager.GetInstance(); }
    }

    /// <summary>
    /// The queue as saved: its room, then each waiting client.
    /// </summary>
    private void ShowClients()
    {
        UserProfileClientsManager clients = Manager.Clients;
        m_maximumCount = clients.GetClientsMaximumCount();
        m_guiDirector.SetClientsCount(m_maximumCount);
        int shown = 0;
        foreach (UPClient client in Manager.GetProfile().Profile.Clients.Objects)
        {
            // The shown count runs across all saved entries, so with room 3 and two entries of 2
            // clients only three are shown.
            for (int i = 0; i < client.Count && shown < m_maximumCount; i++, shown++)
            {
                m_guiDirector.SetNewClient(client.ClientType, OnClientClicked);
            }
        }
        clients.StartOrStopClientsGeneration();
    }

    private void Update()
    {
        UserProfileClientsManager clients = Manager.Clients;
        int maximumCount = clients.GetClientsMaximumCount();
        if (maximumCount != m_maximumCount)
        {
            // A building added or took away room.
            m_maximumCount = maximumCount;
            m_guiDirector.SetClientsCount(maximumCount);
            clients.StartOrStopClientsGeneration();
        }
        if (clients.GetClientsCount() >= maximumCount)
        {
            return;
        }
        // Measured from the profile's saved time, so the wait carries over between sessions; a
        // negative span shows as 0 percent.
        TimeSpan elapsed = MainTimer.Now - Manager.GetProfile().Profile.LastClient;
        if (elapsed >= m_period)
        {
            ClientType clientType = ChooseClientType();
            if (clientType != null)
            {
                clients.PutNewClient(clientType);
                m_guiDirector.SetNewClient(clientType, OnClientClicked);
                // The next client's progress then starts being reported from 0.
                m_progressStep = -1;
            }
            // Returns even when no type is unlocked, so the choice is retried next frame.
            return;
        }
        // With a 10 minute period and 6 minutes gone, percent is 60 and the step is 2, so the GUI
        // hears 0, 25, 50 and 75 only.
        int percent = elapsed.Ticks <= 0 ? 0 : (int)(elapsed.Ticks * 100 / m_period.Ticks);
        if (percent / 25 != m_progressStep)
        {
            m_progressStep = percent / 25;
            m_guiDirector.SetClientProgress(percent);
        }
    }

    private ClientType ChooseClientType()
    {
        int attraction = Manager.GetProfile().Profile.Attraction;
        ClientType[] unlocked = CatalogManager.Shared.ClientTypeManager.GetAllClientTypes()
            .Where(x => x.XmlModel.MinimumAttraction <= attraction).ToArray();
        if (unlocked.Length == 0)
        {
            return null;
        }
        float total = unlocked.Sum(x => x.XmlModel.NumberCoefficient);
        // Coefficients 1 and 3 give total 4; a roll of 2.5 leaves 1.5 after the first and -1.5
        // after the second, so the second is chosen.
        float roll = UnityEngine.Random.value * total;
        foreach (ClientType clientType in unlocked)
        {
            roll -= clientType.XmlModel.NumberCoefficient;
            if (roll < 0)
            {
                return clientType;
            }
        }
        // Reached when Random.value is 1, since the roll then ends at exactly 0 rather than below
        // it.
        return unlocked[UnityEngine.Random.Range(0, unlocked.Length)];
    }

    private void OnClientClicked(ClientType clientType, object clientObject)
    {
        // Without one energy to spend the click does nothing and the client stays.
        if (!GameObjectSceneSingleton<ResourceSpendController>.GetInstance().CheckCanSpendEnergy(1))
        {
            return;
        }
        // -1 stands for the type's plain reward; ServeClient gets the same index as the reward
        // shown.
        int eventIndex = -1;
        if (clientType.PossibleEvents.Length > 0 && UnityEngine.Random.value < clientType.XmlModel.EventChance)
        {
            eventIndex = UnityEngine.Random.Range(0, clientType.PossibleEvents.Length);
        }
        Reward reward = eventIndex == -1 ? clientType.Reward : clientType.PossibleEvents[eventIndex];
        LOG.Info("Serving " + clientType.XmlModel.id);
        Manager.Clients.ServeClient(clientType, eventIndex);
        m_guiDirector.ServeClient(clientObject);
        m_guiDirector.ShowServedClientScreen(clientType.XmlModel.Title, reward, () => LOG.Debug("Served client screen closed"));
    }
}
