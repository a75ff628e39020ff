/*
 * Shows its dialog as a window through the dialog display it was given. If there is no display,
 * nothing is shown. It differs from the popup controller only in the display call it makes.
 */
using UnityEngine;
using iGUI;

namespace SocialFishing
{
    public class WindowController<T> : NonCachedDialogController<T> where T: SmartObjectBase, IDismissableDialog
    {
        public WindowController(IDialogDisplay dialogDisplay) : base(dialogDisplay)
        {}

        public WindowController(IDialogDisplay dialogDisplay, string nameOfTypeToLoadPrefab) : base(dialogDisplay, nameOfTypeToLoadPrefab)
        {}

        protected override void ShowDialogInDialogDisplay()
        {
            if (m_dialogDisplay != null)
            {
                m_dialogDisplay.ShowWindow(m_dialog);
            }
        }
    }
}
