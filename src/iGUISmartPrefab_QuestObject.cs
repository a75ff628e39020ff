/*
 * Shows one quest entry: a portrait, a progress image picked from five textures, and a hint marker
 * made of two panels. Init wraps the button and clears the hint. Callers then set the click action
 * and call SetQuestInfo, which stores the quest-condition total and draws the picture and
 * progress; SetProgress and SetHint update the entry as its state changes. SetProgress divides by
 * the stored total, so it relies on SetQuestInfo having run first.
 */
using iGUI;
using UnityEngine;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_QuestObject : SmartObjectBase, IDialog
{
    public enum Hint { New, Updated, None }

    /// <summary>
    /// The values 0 to 4 line up with the indexes of _progressIcons, so PR_100 picks the last icon.
    /// </summary>
    private enum QuestProgressValues
    {
        PR_0,
        PR_25,
        PR_50,
        PR_75,
         PR_100
    }

    [HideInInspector]
   public iGUIPanel questContainer;
   [HideInInspector]
   public iGUIImageProxy imagePortrait;
   [HideInInspector]
   public iGUIImage imagePorogress;
   [HideInInspector]
   public iGUIContainer imageSatin;
   [HideInInspector]
   public iGUIPanel panelHelpBlue;
   [HideInInspector]
   public iGUILabel labelHelp;
   [HideInInspector]
   public iGUILabel labelUpdated;
   [HideInInspector]
   public iGUIPanel panelHelpOrange;
   [HideInInspector]
   public iGUIButton Button;
   
    public iGUIElement GetRootElement() { return questContainer; }

    public void OnShow() { }
    public void OnHide() { }

    readonly string[] _progressIcons = new string[]{
"object_quest_progress_0", 
"object_quest_progress_25", 
"object_quest_progress_50", 
"object_quest_progress_75", 
"object_quest_progress_100" 
    
};

    int m_qcCount;

    iGUIButtonActionWrapper m_buttonWrapper;

    protected override void Init()
    {
        m_buttonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(Button);
        SetHint(Hint.None);
    }

    public void SetButtonClickCallbeck(System.Action callback)
    {
        m_buttonWrapper.SetClickCallback(callback);
    }

    public void SetProgress(int resolvedQCCount)
    {
        // Integer division turns the resolved share into a quarter step: with 4 conditions and 3
        // resolved, 300 / 4 = 75, then 75 / 25 = 3, the PR_75 icon. A total of zero shows the full
        // icon.
        int status = m_qcCount != 0 ? 100 * resolvedQCCount / m_qcCount / 25 : (int)QuestProgressValues.PR_100;
        imagePorogress.image = Resources.Load(_progressIcons[status], typeof(Texture2D)) as Texture2D;
    }

    private void SetPicture(Asset picture)
    {
        imagePortrait.LoadImageFromAsset(picture,
            iGUIImageProxy.AnchorPosition.Center,
            iGUIImageProxy.ScaleMode.NoScale);
    }

    public void SetQuestInfo(Asset picture, int qcCount, int resolvedQCCount)
    {
        m_qcCount = qcCount;
        SetProgress(resolvedQCCount);
        SetPicture(picture);
    }

    public void SetHint(Hint hint)
    {
        // New shows only the orange panel, Updated only the blue one, and None hides both.
        switch (hint)
        {
            case Hint.New:
                panelHelpBlue.setEnabled(false);
                panelHelpOrange.setEnabled(true);
                break;
            case Hint.Updated:
                panelHelpBlue.setEnabled(true);
                panelHelpOrange.setEnabled(false);
                break;
            case Hint.None:
                panelHelpBlue.setEnabled(false);
                panelHelpOrange.setEnabled(false);
                break;
        }

    }
}
