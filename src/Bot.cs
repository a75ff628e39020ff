using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using UnityEngine;

using Minigame;

/// <summary>
/// A tournament opponent fishing the tournament's water with the rod and bait of its profile.
/// It has no reel, so it never loses a fight: each cast takes the bite time of the fish it gets
/// plus the time to reel in the line, and a landed fish goes into its bag (junk does not).
/// </summary>
public class Bot : MonoBehaviour
{
    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(Bot));

    private string m_name;
    private int m_level;
    private float m_rodLength;
    private TournamentBag m_bag;
    private FishingLocationWrapper m_location;
    private BotInventoryWrapper m_inventory;

    private bool m_isFishing = false;
    private Catchable m_catchable;
    private float m_timeTillCatch;

    /// <summary>
    /// Creates the bot on its own object in the current scene; it leaves with the scene.
    /// </summary>
    public static Bot CreateBot(UPProfile profile, Tournament tournament, TournamentBag bag)
    {
        Bot bot = new GameObject("Bot " + profile.Name).AddComponent<Bot>();
        bot.Init(profile, tournament, bag);
        return bot;
    }

    private void Init(UPProfile profile, Tournament tournament, TournamentBag bag)
    {
        m_name = profile.Name;
        m_level = profile.Level;
        m_bag = bag;
        m_location = new FishingLocationWrapper(tournament.FishingLocation);

        InventoryWrapper equipped = new InventoryWrapper(profile.EquippedItems);
        m_rodLength = equipped.Rod != null ? equipped.Rod.Length : 0;
        Dictionary<FishSpecies, float> baitWeights;
        if (equipped.Bait != null)
        {
            baitWeights = equipped.Bait.FishSpeciesProbabilityWeightsMult;
        }
        else
        {
            // With no bait of its own the bot is given one that suits every species here alike.
            baitWeights = new Dictionary<FishSpecies, float>();
            foreach (FishSpecies species in m_location.SpecieProbabilityWeights.Keys)
            {
                baitWeights[species] = 1.0f;
            }
        }
        m_inventory = new BotInventoryWrapper(baitWeights, m_rodLength);
    }

    public void StartFishing()
    {
        LOG.Debug("StartFishing: " + m_name);
        m_isFishing = true;
        Cast();
    }

    public void StopFishing()
    {
        LOG.Debug("StopFishing: " + m_name);
        m_isFishing = false;
        m_catchable = null;
    }

    public void DestroyBot()
    {
        StopFishing();
        Destroy(gameObject);
    }

    private void Cast()
    {
        m_catchable = FishGenerationLogic.GenerateFishToCatch(m_location, null, null, m_inventory.Bait, null, m_inventory.Rod, m_level, false);
        // The line goes out rod length x 10 and comes back at the top reeling speed.
        float reelInTime = Mathf.Max(m_rodLength, CatchingConstants.LandingLength) * 10.0f / CatchingConstants.MaxReelingSpeed;
        m_timeTillCatch = CatchingLogic.CalculateBiteTimeForFishAndLocation(m_catchable, m_location, m_inventory) + reelInTime;
    }

    void Update()
    {
        if (!m_isFishing || m_catchable == null)
        {
            return;
        }

        m_timeTillCatch -= Time.deltaTime;
        if (m_timeTillCatch > 0)
        {
            return;
        }

        FishInstance fish = m_catchable as FishInstance;
        if (fish != null)
        {
            LOG.Debug(m_name + " caught " + fish.SpecieOfFish.XmlModel.id + ", " + fish.Weight);
            m_bag.AddFish(fish);
        }
        Cast();
    }
}
