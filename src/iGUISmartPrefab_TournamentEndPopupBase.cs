/*
 * Fills an end-of-event results popup for three kinds of event (local tournament, record
 * competition, global tournament) and wires its two buttons to caller callbacks. Each Set method
 * writes the title, event name, cup image, standings rows and reward section. Standings show the
 * top three rows, then a second block that starts just above the player's place. A subclass sets
 * the size of that second block through AdditionalPlacesCount. Init creates the button wrappers,
 * so it must run before AddDismissTapCallback or AddShareTapCallback.
 */
using UnityEngine;
using iGUI;
using System.Collections.Generic;
using IxleNor;
using SocialFishing;
using SocialFishing.Common;
using SocialFishing.Catalog;
using System;
using Minigame;

public abstract class iGUISmartPrefab_TournamentEndPopupBase : SmartObjectBase, IDialog
{
    [HideInInspector]
    public iGUIPanel tournamentEndPopup;

    #region SmartPrefab code
    [HideInInspector]
    public iGUIButton tournamentEndCrossButton;
    [HideInInspector]
    public iGUIContainer _buttonCrossWhiteObjectContainer;
    [HideInInspector]
    public iGUIButton tournamentContinueButton;
    [HideInInspector]
    public iGUILabel labelShareButton;
    [HideInInspector]
    public iGUILabel tournamentNameLabel;
    [HideInInspector]
    public iGUIContainer tournamentEndCupContainer;
    [HideInInspector]
    public iGUIPanel panelPlaces;
    [HideInInspector]
    public iGUIContainer rewardsContainer;
    [HideInInspector]
    public iGUIContainer yourRevardLabelContainer;
    #endregion

    /// <summary>
    /// Created in Init. The Add…TapCallback methods dereference these wrappers, so calling them
    /// before Init fails.
    /// </summary>
    private iGUIButtonActionWrapper crossButtonWrapper;
    private iGUIButtonActionWrapper continueButtonWrapper;

    protected override void Init()
    { 
        crossButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(tournamentEndCrossButton);
        continueButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(tournamentContinueButton);
    }

    public iGUIElement GetRootElement()
    {
        return tournamentEndPopup;
    }

    public void OnShow()
    {
    }
    public void OnHide()
    {
    }

    /// <summary>
    /// Places are zero-based: 0 is first, which is why the top three are places below 3 and Prizes
    /// is indexed directly by the place.
    /// </summary>
    public void SetTournament(TournamentInstance tournament)
    {
        // The title is set before SetTournamentName because on small screens the name overwrites
        // this same label.
        tournamentEndPopup.label.text = Localization.Translate("IDS_TOURNAMENT_STANDINGS_PANEL_TITLE");
        SetTournamentName(tournament.Tournament.XmlModel.Name);
        SetCupForPlace(tournament.PlayerPlace);
        SetStandingsForTournament(tournament);
        if (tournament.PlayerPlace < 3)
        {
            SetReward(tournament.Tournament.Prizes[tournament.PlayerPlace]);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.EpicWinPopup);
            labelShareButton.label.text = Localization.Translate("IDS_SHARE");
        }
        else
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
            labelShareButton.label.text = Localization.Translate("IDS_CONTINUE");
            // Only the "your reward" label is hidden here. The rewards container is left as it
            // was.
            yourRevardLabelContainer.enabled = false;
        }
    }

    /// <summary>
    /// When the result did not improve, the player is treated as unranked: no cup is shown, no
    /// reward is given, and the standings start with the second block right after the top three.
    /// </summary>
    public void SetRecordCompetition(RecordCompetitionInstance competition, bool improvedResult)
    {
        tournamentEndPopup.label.text = Localization.Translate("IDS_COMPETITION_STANDINGS_PANEL_TITLE");
        SetTournamentName(MiscLogicHelper.GetRecordCompetitionName(competition.Competition.competitionTerm));
        if (improvedResult)
        {
            SetCupForPlace(competition.PlayerPlace);
        }
        else
        {
            // 10 is outside 0–2, so SetCupForPlace creates no cup image.
            SetCupForPlace(10);
        }
        SetStandingsForCompetition(competition, improvedResult);
        // Both conditions must hold: a top-three place and an improved result. Otherwise the popup
        // takes the no-prize path.
        if (competition.PlayerPlace < 3 && improvedResult != false)
        {
            SocialFishing.Catalog.RecordsUnlock.RecordPrize[] recordPrize = competition.Competition.prizes;
            // The reward depends on the prize table, the zero-based place and the player's points.
            Reward reward = SocialFishing.UserProfile.UserProfileRecordsManager.GetRewardForPlace(recordPrize, competition.PlayerPlace, competition.Player.Points);
            SetReward(reward);
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.EpicWinPopup);
            labelShareButton.label.text = Localization.Translate("IDS_SHARE");
        }
        else
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
            labelShareButton.label.text = Localization.Translate("IDS_CONTINUE");
            yourRevardLabelContainer.enabled = false;
        }
    }

    /// <summary>
    /// Unlike the other two setters, this plays no sound, and the button always reads Continue,
    /// even when a prize is shown.
    /// </summary>
    public void SetGlobalTournament(GlobalTornamentInstance tournament)
    {
        tournamentEndPopup.label.text = Localization.Translate("IDS_GLOBAL_TOURNAMENT_STANDINGS_PANEL_TITLE");

        SetTournamentName(tournament.Name);
        SetCupForPlace(tournament.PlayerPlace);
        SetStandingsForTournament(tournament);

        labelShareButton.label.text = Localization.Translate("IDS_CONTINUE");

        // Guards against a prize table shorter than the place. For example, with 5 prizes and
        // place 7 the reward label is hidden instead of indexing past the end.
        if (tournament.Prizes.Length > tournament.PlayerPlace && tournament.Prizes[tournament.PlayerPlace] != null)
        {
            SetReward(tournament.Prizes[tournament.PlayerPlace]);
        }
        else
        {
            yourRevardLabelContainer.enabled = false;
        }
    }

    /// <summary>
    /// Small screens have no separate name label in use, so the name replaces the panel title.
    /// </summary>
    private void SetTournamentName(string tournamentName)
    {
        if (ScreenProperties.isDeviceHasSmallScreen())
        {
            tournamentEndPopup.label.text = tournamentName;
        }
        else
        {
            tournamentNameLabel.label.text = tournamentName;
        }
    }

    /// <summary>
    /// A null reward hides the container. Otherwise the old contents are cleared first, so repeated
    /// calls do not stack reward widgets.
    /// </summary>
    public void SetReward(Reward reward)
    {
        if (reward == null)
        {
            rewardsContainer.enabled = false;
            return;
        }

        rewardsContainer.enabled = true;
        rewardsContainer.removeAll();
        RewardGUIHelper.SetReward(reward, tournamentEndPopup, rewardsContainer);
    }

    /// <summary>
    /// Only places 0, 1 and 2 produce an icon. Any other value leaves the cup container as it was.
    /// </summary>
    private void SetCupForPlace(int playerPlace)
    {
        string cupSize = "big";
        string iconName = string.Empty;
        if (playerPlace == 0)
        {
            iconName = "icon_cup_" + cupSize + "_gold";
        }
        else if (playerPlace == 1)
        {
            iconName = "icon_cup_" + cupSize + "_silver";
        }
        else if (playerPlace == 2)
        {
            iconName = "icon_cup_" + cupSize + "_bronze";
        }

        if (!iconName.Equals(string.Empty))
        {
            iGUIImageProxy.CreateImageProxyFromResources(iconName, tournamentEndCupContainer);
        }

    }

    /// <summary>
    /// The number of standings rows shown after the top three. The small-screen subclass returns 1.
    /// </summary>
    protected abstract int AdditionalPlacesCount();

    /// <summary>
    /// Each row gets its array index as both its displayed place and its order in panelPlaces. For
    /// example, with place 7 (secondPartStart 6), AdditionalPlacesCount 1 and 10 entries, the rows
    /// shown are 0, 1, 2 and 6.
    /// </summary>
    private void SetStandingsForTournament(ITournamentDataSource tournament)
    {
        int secondPartStart = SecondPartStartByPlace(tournament.PlayerPlace);
        int topItemsToDisplay = 3;
        ICompetitorDataSource[] standings = tournament.Standings;
        // Mathf.Min keeps the loop inside the array when fewer than three competitors exist.
        for (int i = 0; i < Mathf.Min(topItemsToDisplay, standings.Length); i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> _Prefab_ObjPlacePanelRedObject = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            _Prefab_ObjPlacePanelRedObject.Script.SetCompetitor(standings[i], i, tournament.ResultFormat);
            _Prefab_ObjPlacePanelRedObject.GuiElement.setOrder(i);
        }

        // Bounded by the rows left after secondPartStart, so a late place never reads past the end.
        for (int i = 0; i < Mathf.Min(AdditionalPlacesCount(), standings.Length - secondPartStart); i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> _Prefab_ObjPlacePanelRedObject = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            _Prefab_ObjPlacePanelRedObject.Script.SetCompetitor(standings[i + secondPartStart], i + secondPartStart, tournament.ResultFormat);
            _Prefab_ObjPlacePanelRedObject.GuiElement.setOrder(i + secondPartStart);
        }

    }

    /// <summary>
    /// When the result improved, the current user's own entries are removed before the rows are
    /// built. Later entries then shift up one index, and the row numbers follow the shortened
    /// array.
    /// </summary>
    private void SetStandingsForCompetition(RecordCompetitionInstance competition, bool improvedResult)
    {
        int playerPlase = 0;
        if (improvedResult)
        {
            playerPlase = competition.PlayerPlace;
        }

        int secondPartStart = SecondPartStartByPlace(playerPlase);
        int topItemsToDisplay = 3;
        ICompetitorDataSource[] standings = competition.Standings;
        if (improvedResult)
        {
            // The cast succeeds only if the standings array's runtime type is
            // RecordCompetitorInstance[].
            List<RecordCompetitorInstance> resultStandings = ContainerHelper.CreateList<RecordCompetitorInstance>((RecordCompetitorInstance[])standings);
            resultStandings.RemoveAll(x => x.ID == GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId);
            standings = resultStandings.ToArray();
        }
        for (int i = 0; i < Mathf.Min(topItemsToDisplay, standings.Length); i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> _Prefab_ObjPlacePanelRedObject = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            _Prefab_ObjPlacePanelRedObject.Script.SetCompetitor(standings[i], i, competition.ResultFormat);
            _Prefab_ObjPlacePanelRedObject.GuiElement.setOrder(i);
        }

        // If the array is shorter than secondPartStart, the bound is negative and no second-block
        // row is created.
        for (int i = 0; i < Mathf.Min(AdditionalPlacesCount(), standings.Length - secondPartStart); i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject> _Prefab_ObjPlacePanelRedObject = SmartPrefab<iGUISmartPrefab_ObjPlacePanelRedObject>.Create(panelPlaces);
            _Prefab_ObjPlacePanelRedObject.Script.SetCompetitor(standings[i + secondPartStart], i + secondPartStart, competition.ResultFormat);
            _Prefab_ObjPlacePanelRedObject.GuiElement.setOrder(i+ secondPartStart);
        }
    }

    /// <summary>
    /// Starts the second block one row above the player's place, but never before row 3, so it
    /// cannot overlap the top three. Place 5 gives 4, while places 0 through 4 give 3.
    /// </summary>
    private int SecondPartStartByPlace(int place)
    {
        int rersult = place - 1;
        if (rersult < 3)
        {
            rersult = 3;
        }

        return rersult;
    }

    /// <summary>
    /// The caller's callback is installed with SetClickCallback, and the click sound is attached
    /// with AddClickCallback afterwards.
    /// </summary>
    public void AddDismissTapCallback(iGUIEventCallback callback)
    {
        crossButtonWrapper.SetClickCallback( callback );
        crossButtonWrapper.AddClickCallback(() =>
            {
                PlaySound();
            });
    }

    /// <summary>
    /// Wires the continue button, whose label reads Share or Continue depending on the place
    /// reached.
    /// </summary>
    public void AddShareTapCallback(iGUIEventCallback callback)
    {
        continueButtonWrapper.SetClickCallback( callback );
        continueButtonWrapper.AddClickCallback(() =>
            {
                PlaySound();
            });
    }

    private void PlaySound()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
}
