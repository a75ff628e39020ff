using System;
using UnityEngine;
using iGUI;
using SocialFishing;

/// <summary>
/// Standings panel on the fishing screen during a tournament, record competition or global
/// tournament: title, time or casts left, the victory condition, the top three and the player's
/// place. Redrawn every frame from the data source, like the fishing bars.
/// </summary>
public class iGUISmartPrefab_FishingTournamentPanel : SmartObjectBase
{
    private const int _topPlacesCount = 3;

    [HideInInspector]
    public iGUIPanel fishingTournamentPanel;
    [HideInInspector]
    public iGUILabel labelTimeLeft;
    [HideInInspector]
    public iGUILabel labelVictoryCondition;
    [HideInInspector]
    public iGUILabel labelPlayerPlace;
    [HideInInspector]
    public iGUIContainer placesGizmo;

    private ITournamentDataSource m_tournament;
    private SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>[] m_places;

    protected override void Init()
    {
        m_places = new SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>[_topPlacesCount];
        for (int i = 0; i < _topPlacesCount; i++)
        {
            m_places[i] = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(placesGizmo);
            m_places[i].GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(placesGizmo, m_places[i].GuiElement, _topPlacesCount, 2)[i]);
            m_places[i].GuiElement.enabled = false;
        }
    }

    /// <summary>
    /// Tournament, record competition and global tournament instances all come here.
    /// </summary>
    public void SetTournament(ITournamentDataSource tournament)
    {
        m_tournament = tournament;
        fishingTournamentPanel.label.text = tournament.PanelTitle;
        labelVictoryCondition.label.text = tournament.VictoryConditionDescription;
        Update();
    }

    public void Show()
    {
        fishingTournamentPanel.enabled = true;
    }

    public void Hide()
    {
        fishingTournamentPanel.enabled = false;
    }

    private void Update()
    {
        if (m_tournament == null || m_places == null)
            return;

        labelTimeLeft.label.text = m_tournament.CastsBased
            ? iGUISocialFishingHelper.FormCastsString(m_tournament.CastsLeft)
            : iGUISocialFishingHelper.FormTimeStringWithDots(Math.Max(0, (int)m_tournament.TimeToFinish.TotalSeconds));

        ICompetitorDataSource[] standings = m_tournament.Standings;
        for (int i = 0; i < m_places.Length; i++)
        {
            bool shown = i < standings.Length;
            m_places[i].GuiElement.enabled = shown;
            if (shown)
                m_places[i].Script.SetCompetitor(standings[i], i, m_tournament.ResultFormat);
        }

        // PlayerPlace is zero-based.
        labelPlayerPlace.label.text = string.Format("{0}/{1}", m_tournament.PlayerPlace + 1, m_tournament.CompetitorsCount);
    }
}
