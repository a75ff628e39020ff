/*
 * Creates one button prefab per tournament inside tournamentsGizmo, laid out by GUIHelper. A click
 * goes to the caller's callback with this popup and the tournament's id, and the cross raises
 * Dismissed.
 */
using System;
using System.Collections.Generic;
using iGUI;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// List of the running global tournaments, one button each; a button asks for that tournament's
/// details by id. The window is cached, so each ShowTournaments replaces the list.
/// </summary>
public class iGUISmartPrefab_GlobalTournamentsPopup : SmartObjectBase, IDismissableDialog
{
    private const float _distanceBetweenObjects = 6;

    [HideInInspector]
    public iGUIPanel globalTournamentsPopup;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIContainer tournamentsGizmo;

    public event Action<IDismissableDialog> Dismissed;

    private List<iGUIElement> m_tournamentButtons = new List<iGUIElement>();

    public iGUIElement GetRootElement()
    {
        return globalTournamentsPopup;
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

    public void ShowTournaments(UPGlobalTournament[] tournaments, Action<IDismissableDialog, string> tournamentDetailsClicked)
    {
        foreach (var element in m_tournamentButtons)
            element.RemoveFromParent();
        m_tournamentButtons.Clear();

        // tournaments must not be null, since its Length is read. An empty array leaves the list
        // with no buttons.
        for (int i = 0; i < tournaments.Length; i++)
        {
            // Copied so each click handler gets its own tournament id.
            string tournamentId = tournaments[i].TournamentId;
            var button = SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject>.Create(tournamentsGizmo);
            button.Script.SetLabel(tournaments[i].TourName);
            button.Script.SetClickAction(() => tournamentDetailsClicked(this, tournamentId));
            // GetPositionFromGizmo is given the total count and the gap of 6, and returns one
            // rectangle per slot, taken here by index i. It is computed anew for every button.
            button.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(tournamentsGizmo, button.GuiElement, tournaments.Length, _distanceBetweenObjects)[i]);
            m_tournamentButtons.Add(button.GuiElement);
        }
    }

    private void crossButton_Click(iGUIElement caller)
    {
        if (Dismissed != null)
            Dismissed(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
