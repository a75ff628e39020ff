using System;
using iGUI;
using SocialFishing;
using SocialFishing.UserProfile;
using UnityEngine;

/// <summary>
/// One global tournament: picture, name, description, dates, entry fee, and the join, more info
/// and results buttons. The join button is green when the player can enter (or continue an active
/// session) and red otherwise; both colours call the join handler.
/// </summary>
public class iGUISmartPrefab_GlobalTournamentDetailsPopup : SmartObjectBase, IDismissableDialog
{
    [HideInInspector]
    public iGUIPanel globalTournamentDetailsPopup;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUIImageProxy ImageProxy;
    [HideInInspector]
    public iGUILabel labelDescription;
    [HideInInspector]
    public iGUILabel labelDates;
    [HideInInspector]
    public iGUILabel labelEntryFee;
    [HideInInspector]
    public iGUIImage entryFeeCurrencyImage;
    [HideInInspector]
    public iGUIContainer joinButtonGizmo;
    [HideInInspector]
    public iGUIButton moreInfoButton;
    [HideInInspector]
    public iGUILabel moreInfoButtonLabel;
    [HideInInspector]
    public iGUIButton resultsButton;
    [HideInInspector]
    public iGUILabel resultsButtonLabel;

    public event Action<IDismissableDialog> Dismissed;

    private UPGlobalTournament m_tournament;
    private bool m_isActiveTournament;
    private Action<IDismissableDialog> m_joinClicked;
    private Action<IDismissableDialog> m_moreInfoClicked;
    private Action<IDismissableDialog> m_resultsClicked;
    private iGUIElement m_joinButton;

    public iGUIElement GetRootElement()
    {
        return globalTournamentDetailsPopup;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        moreInfoButtonLabel.label.text = Localization.Translate("IDS_GLOBAL_TOURNAMENTS_MORE_INFO");
        resultsButtonLabel.label.text = Localization.Translate("IDS_GLOBAL_TOURNAMENTS_RESULTS");

        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, (caller) => Raise(Dismissed));
        iGUIButtonActionWrapper.WrapButtonClickCallback(moreInfoButton, (caller) => Raise(m_moreInfoClicked));
        iGUIButtonActionWrapper.WrapButtonClickCallback(resultsButton, (caller) => Raise(m_resultsClicked));
    }

    private void Raise(Action<IDismissableDialog> clicked)
    {
        if (clicked != null)
            clicked(this);
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    /// <summary>
    /// The window is cached: each call replaces the shown tournament and the handlers.
    /// </summary>
    public void ShowTournamentInfo(UPGlobalTournament tournament, bool isActiveTournament, Action<IDismissableDialog> joinButtonClicked, Action<IDismissableDialog> moreInfoButtonClicked, Action<IDismissableDialog> resultsButtonClicked)
    {
        m_tournament = tournament;
        m_isActiveTournament = isActiveTournament;
        m_joinClicked = joinButtonClicked;
        m_moreInfoClicked = moreInfoButtonClicked;
        m_resultsClicked = resultsButtonClicked;

        globalTournamentDetailsPopup.label.text = tournament.TourName;
        labelDescription.label.text = tournament.TourDescription;
        labelDates.label.text = tournament.StartDate.ToString("d") + " - " + tournament.EndDate.ToString("d");
        // The fee is shown in shiners when the tournament asks for any, otherwise in coins.
        bool feeInShiners = tournament.ShinersEntryFee > 0;
        labelEntryFee.label.text = (feeInShiners ? tournament.ShinersEntryFee : tournament.CoinsEntryFee).ToString();
        entryFeeCurrencyImage.image = CurrencyIconResourceLoader.GetTextureForCurrency(feeInShiners ? Currency.Money : Currency.Coins, CurrencyResourceSize.Small);
        ImageProxy.LoadImageFromURL(tournament.ImageURL, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFit, null, null);
        moreInfoButton.enabled = !string.IsNullOrEmpty(tournament.MoreInfoURL);

        UpdateTournamentDetailsJoinButtonColor();
    }

    /// <summary>
    /// Rebuilds the join button in the colour that fits the player's current level and purse.
    /// </summary>
    public void UpdateTournamentDetailsJoinButtonColor()
    {
        if (m_tournament == null)
            return;
        if (m_joinButton != null)
            m_joinButton.RemoveFromParent();

        string label = Localization.Translate(m_isActiveTournament ? "IDS_CONTINUE" : "IDS_GLOBAL_TOURNAMENTS_JOIN");
        Action join = () => { if (m_joinClicked != null) m_joinClicked(this); };
        if (m_isActiveTournament || CanJoin())
        {
            var button = SmartPrefab<iGUISmartPrefab_ButtonBigGreenVeryLongObject>.Create(joinButtonGizmo);
            button.Script.SetLabel(label);
            button.Script.SetClickAction(join);
            m_joinButton = button.GuiElement;
        }
        else
        {
            var button = SmartPrefab<iGUISmartPrefab_ButtonBigRedVeryLongObject>.Create(joinButtonGizmo);
            button.Script.SetLabel(label);
            button.Script.SetClickAction(join);
            m_joinButton = button.GuiElement;
        }
    }

    /// <summary>
    /// Level within the tournament's range (a MaxLevel of 0 sets no cap) and both fees payable.
    /// </summary>
    private bool CanJoin()
    {
        var profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        int level = profileManager.GetProfile().Profile.Level;
        bool levelFits = level >= m_tournament.MinLevel && (m_tournament.MaxLevel <= 0 || level <= m_tournament.MaxLevel);
        return levelFits
            && profileManager.Resource.HaveEnoughMoneyOrCoins(m_tournament.CoinsEntryFee, Currency.Coins)
            && profileManager.Resource.HaveEnoughMoneyOrCoins(m_tournament.ShinersEntryFee, Currency.Money);
    }
}
