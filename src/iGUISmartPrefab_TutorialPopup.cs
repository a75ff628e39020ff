/*
 * Builds a popup with one button per tutorial section from the catalog, plus a Return button in
 * the last slot. Clicking a section raises TutorialSectionClicked with that section's position in
 * the list. Return raises Dismissed. The popup height is computed from the button count before any
 * button is placed.
 */
using System;
using iGUI;
using UnityEngine;

public class iGUISmartPrefab_TutorialPopup : SmartObjectBase, IDialog, IDismissableDialog
{
    /// <summary>
    /// Added once to the popup height. The spacing constant is used both in the height formula and
    /// as the gap passed to the gizmo layout.
    /// </summary>
    private const int _contentPadding = 33;
    private const int _distanceBetweenObjects = 6;
    /// <summary>
    /// Width given to every button, paired with an x of 0.5 when each button is positioned.
    /// </summary>
    private const float _buttonsWidth = 0.67f;

    [HideInInspector]
    public iGUIPanel TutorialPopup;
    [HideInInspector]
    public iGUIContainer buttonsGizmo;

    public IDialogDisplay DialogDisplay { get; set; }

    public event Action<int> TutorialSectionClicked;

    public event Action<IDismissableDialog> Dismissed;

    public iGUIElement GetRootElement()
    {
        return TutorialPopup;
    }

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        InitSections();
    }

    /// <summary>
    /// The Return button is created first so its height can size the popup, but it is placed last.
    /// For example, 4 sections with 40-high buttons give (6+40)*5+33 = 263.
    /// </summary>
    private void InitSections()
    {
        int buttonsCount = SocialFishing.Catalog.CatalogManager.Shared.TutorialManager.GetAllTutorialSections().Length;
        SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject> returnButton = SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject>.Create(buttonsGizmo);
        TutorialPopup.setHeight(((_distanceBetweenObjects + returnButton.GuiElement.rect.height) * (buttonsCount + 1)) + _contentPadding);

        int counter = 0;
        // The cloned array's order defines the index each section button reports.
        SocialFishing.Catalog.TutorialSection[] sections = (SocialFishing.Catalog.TutorialSection[])SocialFishing.Catalog.CatalogManager.Shared.TutorialManager.GetAllTutorialSections().Clone();

        foreach (var item in sections)
        {
            SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject> sectionButton = SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject>.Create(buttonsGizmo);
            sectionButton.Script.ButtonLabel.label.text = item.XmlModel.Title;

            // Copies the index so each lambda keeps its own value instead of the counter, which
            // keeps increasing.
            int itemCounter = counter;
            iGUIButtonActionWrapper.WrapButtonClickCallback(sectionButton.Script.Button, (caller) =>
                {
                    if (TutorialSectionClicked != null)
                    {
                        TutorialSectionClicked(itemCounter);
                    }

                });
            // The layout is computed for buttonsCount+1 slots, and the slot at counter is taken.
            // The Return button later takes slot buttonsCount.
            var rect = GUIHelper.GetPositionFromGizmo(buttonsGizmo, sectionButton.GuiElement, buttonsCount + 1, _distanceBetweenObjects)[counter++];
            rect.x = 0.5f;
            rect.width = _buttonsWidth;
            sectionButton.GuiElement.setPositionAndSize(rect);
        }

        returnButton.Script.ButtonLabel.label.text = SocialFishing.Localization.Translate("IDS_RETURN");
        iGUIButtonActionWrapper.WrapButtonClickCallback(returnButton.Script.Button, returnButton_Click);
        var returnButtonPosition = GUIHelper.GetPositionFromGizmo(buttonsGizmo, returnButton.GuiElement, buttonsCount + 1, _distanceBetweenObjects)[counter++];
        returnButtonPosition.x = 0.5f;
        returnButtonPosition.width = _buttonsWidth;
        returnButton.GuiElement.setPositionAndSize(returnButtonPosition);
    }

    void returnButton_Click(iGUIElement caller)
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
    }
}
