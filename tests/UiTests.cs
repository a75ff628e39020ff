/*
 * Each test builds a fresh screen, opens prefabs, windows, popups or an alert through the
 * controllers over one dialog display, then clicks buttons and checks which dialog the display
 * reports as active and which are passive. NewScreen must be called first in every test so no
 * state carries over.
 */
using System;
using iGUI;
using SocialFishing;
using SocialFishing.Common;
using UnityEngine;
using Xunit;

/// <summary>Smart prefabs, button wrappers, dialogs and alerts, through first-commit screens.</summary>
public class UiTests
{
    /// <summary>A fresh engine with a screen root holding the main screen, and the display over it.</summary>
    static ActiveOnlyDialogDisplayImpl NewScreen(out iGUIContainer mainScreen)
    {
        // Runs before any GameObject is created, so each test starts from a reset engine.
        Engine.Reset();
        var root = new GameObject("root").AddComponent<iGUIRoot>();
        mainScreen = root.addElement<iGUIContainer>("mainScreen");
        // The display is built over the main screen, and every controller in these tests is given
        // this display.
        return new ActiveOnlyDialogDisplayImpl(mainScreen);
    }

    [Fact]
    public void APrefabGetsItsElementFieldsInsideItsRoot_AndItsInitRuns_AndAButtonWrappedTwiceRunsBoth()
    {
        iGUIContainer main;
        NewScreen(out main);
        var rate = SmartPrefab<iGUISmartPrefab_RatePopup>.Create(main);

        Assert.Same(rate.Script, rate.GuiElement.GetComponent<iGUISmartPrefab_RatePopup>());
        // The cross button's container is the popup root, so the element field was bound to a
        // child inside this prefab's root.
        Assert.Same(rate.Script.ratePopup, rate.Script.crossButton.container);
        // The label holds the translated text only if the prefab's Init has already run.
        Assert.Equal(Localization.Translate("IDS_RATE_BUTTON_RATE"), rate.Script.rateButtonLabel.label.text);

        // Init wrapped the rate button; a second wrap adds to it.
        int rated = 0, extra = 0;
        rate.Script.RateClicked += d => rated++;
        iGUIButtonActionWrapper.WrapButtonClickCallback(rate.Script.rateButton, caller => extra++);
        // Both counters reaching 1 shows the second wrap chains onto the first handler rather than
        // replacing it.
        Assert.True(rate.Script.rateButton.click());
        Assert.Equal(1, rated);
        Assert.Equal(1, extra);
    }

    [Fact]
    public void APopupShownOverAWindowBecomesTheActiveDialog_AndIsHiddenWhenDismissed()
    {
        iGUIContainer main;
        var display = NewScreen(out main);
        var window = new WindowController<iGUISmartPrefab_RatePopup>(display);
        window.Show();
        Assert.Same(window.Dialog, display.GetActiveDialog());
        Assert.True(window.Dialog.ratePopup.enabled);

        var popup = new PopupController<iGUISmartPrefab_LevelupPopup>(display);
        popup.Show();
        Assert.Same(popup.Dialog, display.GetActiveDialog());
        // The window underneath is made passive, not closed, while the popup is on top.
        Assert.True(window.Dialog.ratePopup.passive);

        var levelup = popup.Dialog;
        Assert.True(levelup.levelupCrossButton.click());
        Assert.Same(window.Dialog, display.GetActiveDialog());
        Assert.False(window.Dialog.ratePopup.passive);
        // The popup's button is found until a frame passes, so its removal takes effect on the
        // next frame.
        GameRun.Frames(1);
        Assert.Null(GameRun.Find<iGUIButton>("levelupCrossButton"));

        window.Dialog.crossButton.click();
        // With the last window closed, the display reports no active dialog.
        Assert.Null(display.GetActiveDialog());
    }

    [Fact]
    public void AnAlertShowsItsTextOverEverything_AndClosesOnItsButton()
    {
        iGUIContainer main;
        var display = NewScreen(out main);
        var window = new WindowController<iGUISmartPrefab_RatePopup>(display);
        window.Show();
        var messages = new MessagesGUIContainer(display);
        bool closed = false;
        messages.ShowAlert("The sea is calm.", () => closed = true);

        var alert = (iGUISmartPrefab_WarningPopup)display.GetActiveDialog();
        Assert.Equal("The sea is calm.", alert.warningTextLabel.label.text);
        Assert.True(window.Dialog.ratePopup.passive);
        // Takes the first clickable button in the alert as its close button.
        var ok = Array.Find(alert.GetComponentsInChildren<iGUIButton>(), b => b.isClickable);
        Assert.True(ok.click());
        Assert.True(closed);
        // Closing the alert runs its callback and hands the active dialog back to the window.
        Assert.Same(window.Dialog, display.GetActiveDialog());
    }
}
