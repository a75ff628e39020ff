/*
 * Shows a login popup with Facebook and guest buttons. Init wires each button to a click method
 * that invokes the matching private action, then plays a click sound. The actions come only from
 * SetButtonHandlers, and each call replaces the previous pair.
 */
using System;

using UnityEngine;
using iGUI;
using SocialFishing;

public class iGUISmartPrefab_LoginPopup : SmartObjectBase {
    #region Fields
    static iGUISmartPrefab_LoginPopup instance;

    #endregion
    #region Editable properties    
    // Exported from the (Unity3D) Editor
    [HideInInspector] public iGUIPanel loginPopup;
    [HideInInspector] public iGUIContainer buttonFacebookObjectContainer;
    [HideInInspector] public iGUILabel ButtonFacebookLabel1;
    [HideInInspector] public iGUILabel ButtonFacebookLabel2;
    [HideInInspector] public iGUIContainer buttonGuestObjectContainer;
    [HideInInspector] public iGUILabel ButtonGuestLabel1;
    [HideInInspector] public iGUILabel ButtonGuestLabel2;
    [HideInInspector] public iGUIButton loginFacebookButton;
    [HideInInspector] public iGUIButton loginGuestButton;
    #endregion
    #region Constructors
    #endregion

    #region Protected/Private members

    #endregion

    #region Events
    /// <summary>
    /// Private, so SetButtonHandlers is the only way to attach handlers.
    /// </summary>
    private event Action LoginFacebookButtonClicked;
    private event Action LoginGuestButtonClicked;
        
    protected override void Init() {
        iGUIButtonActionWrapper.WrapButtonClickCallback( loginFacebookButton, loginFacebookButton_Click );
        iGUIButtonActionWrapper.WrapButtonClickCallback( loginGuestButton, loginGuestButton_Click );
    }

    public void loginFacebookButton_Click( iGUIElement caller ) {
		// Before SetButtonHandlers runs, a click only plays the sound.
		if ( LoginFacebookButtonClicked != null ) {
			LoginFacebookButtonClicked ();
		}
		AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
    }

    public void loginGuestButton_Click( iGUIElement caller ) {
		if ( LoginGuestButtonClicked != null ) {
			LoginGuestButtonClicked ();
		}
        AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
    }
    #endregion    

    public void SetButtonHandlers( Action fbClicked, Action guestClicked ) {
		// Clearing first makes each call replace the old handlers instead of adding to them;
		// passing null leaves that button without a handler.
		LoginFacebookButtonClicked = null;
		LoginGuestButtonClicked = null;
		LoginFacebookButtonClicked += fbClicked;
		LoginGuestButtonClicked += guestClicked;
    }
}
