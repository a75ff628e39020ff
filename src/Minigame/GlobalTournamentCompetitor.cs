namespace Minigame
{
    /// <summary>
    /// One competitor of a global tournament: a session of another user as the server reported it,
    /// or the local player, whose points follow the bag.
    /// </summary>
    public class GlobalTournamentCompetitor : ICompetitorDataSource
    {
        string m_id;
        string m_name;
        bool m_player;

        public GlobalTournamentCompetitor(string id, string name, float points, bool isPlayer)
        {
            m_id = id;
            m_name = name;
            m_player = isPlayer;
            Points = points;
        }

        /// <summary>
        /// User id of the competitor.
        /// </summary>
        public string ID { get { return m_id; } }

        public string Name { get { return m_name; } }

        public float Points { get; set; }

        public bool IsPlayer { get { return m_player; } }
    }
}
