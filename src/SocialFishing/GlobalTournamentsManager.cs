using SocialFishing.Catalog;

namespace SocialFishing
{
    /// <summary>
    /// Logic side of the global tournaments: texts shared by the tournament screens and the
    /// minigame.
    /// </summary>
    public class GlobalTournamentsManager : GameObjectGameSingleton<GlobalTournamentsManager>
    {
        /// <summary>
        /// What a global tournament scores: the total weight of the fishesCount heaviest fish of
        /// fishSpecies (of any species when null; of all fish when fishesCount is 0), as
        /// GlobalTornamentBag counts it.
        /// </summary>
        public string VictoryConditionDescription(int fishesCount, FishSpecies fishSpecies)
        {
            if (fishesCount <= 0)
            {
                return fishSpecies == null ? Localization.Translate("IDS_TOTAL_FISH_WEIGHT")
                    : string.Format(Localization.Translate("IDS_WEIGHT_OF_ALL"), fishSpecies.XmlModel.Name);
            }
            return fishSpecies == null ? string.Format(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_VICTORY_BEST_FISH"), fishesCount)
                : string.Format(Localization.Translate("IDS_GLOBAL_TOURNAMENTS_VICTORY_BEST_SPECIES"), fishesCount, fishSpecies.XmlModel.Name);
        }
    }
}
