/*
 * Fills the cached results window for one tournament: it detaches the old rows, sets the title,
 * and creates one row prefab under panelPlaces per top session, in point order. The cross raises
 * Dismissed, then plays the click sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iGUI;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// Best sessions of a global tournament, highest points first; the player's own rows are marked.
/// The window is cached, so each ShowResults replaces the rows.
/// </summary>
public class iGUISmartPrefab_GlobalTournamentResults : SmartObjectBase, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel globalTournamentResults;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIPanel panelPlaces;

    public event Action<IDismissableDialog> Dismissed;

    private List<iGUIElement> m_rows = new List<iGUIElement>();

    public iGUIElement GetRootElement()
    {
        return globalTournamentResults;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, crossButton_Click);
    }

    public void ShowResults(UPGlobalTournament tournament)
    {
        // The previous tournament's rows are removed first. A tournament without TopSessions is
        // left showing its title and no rows.
        foreach (var row in m_rows)
            row.RemoveFromParent();
        m_rows.Clear();

        globalTournamentResults.label.text = tournament.TourName;
        if (tournament.TopSessions == null)
            return;

        // Needs a profile set in UserProfileManager, because GetProfile's result is dereferenced.
        // Rows are matched by user id, so every session of the player is marked.
        string myUserId = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId;
        // OrderByDescending is stable, so sessions with equal points keep their given order. i is
        // the zero-based place, passed to the row and used as its draw order.
        var sessions = tournament.TopSessions.OrderByDescending(s => s.Points).ToArray();
        for (int i = 0; i < sessions.Length; i++)
        {
            var row = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            row.Script.SetGlobalTournamentResult(i, sessions[i].UserName, sessions[i].Points, sessions[i].UserId == myUserId);
            row.GuiElement.setOrder(i);
            m_rows.Add(row.GuiElement);
        }
    }

    private void crossButton_Click(iGUIElement caller)
    {
        if (Dismissed != null)
            Dismissed(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
