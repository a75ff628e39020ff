/*
 * Shows a level-up popup: SetNewLevelValue writes the formatted level, and SetUnlockedItems fills
 * the reward area with up to three items found for the profile, hiding the reward image when there
 * are none. The cross and share buttons raise Dismissed and ShareButtonClicked, each only when it
 * has subscribers, and showing the popup plays a celebratory sound.
 */
using System;
using iGUI;
using SocialFishing;
using SocialFishing.UserProfile;

public class iGUISmartPrefab_LevelupPopup : SmartObjectBase, IDismissableDialog
{
    #region Constants

    /// <summary>
    /// Level 5 renders as "level 5!".
    /// </summary>
    private const string _levelLabel = "level {0}!";

    #endregion

    #region Editable properties

    // Exported from the (Unity3D) Editor
    [UnityEngine.HideInInspector] public iGUIPanel levelupPopup;
    [UnityEngine.HideInInspector] public iGUIButton levelupCrossButton;
    [UnityEngine.HideInInspector] public iGUIContainer levelupRewardGizmo;
    [UnityEngine.HideInInspector] public iGUIButton levelupShareButton;
    [UnityEngine.HideInInspector] public iGUIContainer buttonBigBlueContainer;
    [UnityEngine.HideInInspector] public iGUILabel shareButtonLabel;
    [UnityEngine.HideInInspector] public iGUIContainer buttonCrossWhiteObjectContainer;
    [UnityEngine.HideInInspector] public iGUIImage imageReward;
    [UnityEngine.HideInInspector] public iGUILabel levelLabelPrefix;
    [UnityEngine.HideInInspector] public iGUILabel levelLabel;

    #endregion

    #region Events

    public event SmartObjectEventHandler ShareButtonClicked;

    public event Action<IDismissableDialog> Dismissed;

    #endregion

    #region Protected/Private members

    static iGUISmartPrefab_LevelupPopup instance;

    #endregion

    #region Methods

    public iGUIElement GetRootElement()
    {
        return levelupPopup;
    }


    public void OnShow()
    {
        AudioManager.GetInstance().PlaySound( AudioManager.Effects.EpicWinPopup );
    }


    public void OnHide()
    {

    }


    protected override void Init()
    {
        // The translated share text is prefixed with four spaces before it is shown on the label.
        shareButtonLabel.label.text = "    " + Localization.Translate( "IDS_SHARE" );

        iGUIButtonActionWrapper.WrapButtonClickCallback( levelupCrossButton, OnCrossButtonClick );
        iGUIButtonActionWrapper.WrapButtonClickCallback( levelupShareButton, OnShareButtonClick );
    }


    private void OnCrossButtonClick( iGUIElement caller )
    {
        if ( Dismissed != null )
        {
            Dismissed( this );
        }
    }


    private void OnShareButtonClick( iGUIElement caller )
    {
        if ( ShareButtonClicked != null )
        {
            ShareButtonClicked( this );
        }
    }

    #endregion

    #region Public methods


    public void SetNewLevelValue( int levelValue )
    {
        levelLabel.label.text = string.Format( _levelLabel, levelValue );
    }


    public void SetUnlockedItems( UPProfile profile )
    {
        // Clears earlier reward items so repeated calls replace rather than accumulate them.
        levelupRewardGizmo.removeAll();

        var unlockedItems = UnlockedItemsSearcher.SearchUnlockedItems( profile );
        // Shows at most three items: five unlocked items display the first three, two display
        // both.
        for ( int i = 0; i < 3 && i < unlockedItems.Length; ++i )
        {
            var item = unlockedItems[i];

            var itemObject = SmartPrefab<iGUISmartPrefab_ItemObject>.Create( levelupRewardGizmo );
            itemObject.Script.SetBackColor( iGUISmartPrefab_ItemObject.BackColor.Yellow );
            itemObject.Script.SetItemImage( item.Image );
            itemObject.Script.SetItemName( item.Title );

            itemObject.GuiElement.setPosition( new UnityEngine.Vector2( 0.5f, 0 ) );
        }

        // This only disables the image; a later call that finds items does not enable it again.
        if ( unlockedItems.Length == 0 )
        {
            imageReward.enabled = false;
        }
    }
    #endregion
}
