/*
 * Displays dialogs so that only one of them takes input at a time. Show and hide calls go to a
 * DialogManager, which orders the dialogs. Its VisibilityChanged event drives
 * UpdateDialogVisibility, which makes the main screen passive while any dialog is active and
 * enables the active dialog on layer 10. It also keeps the window under a popup visible but
 * passive on layer 5, and disables every other dialog. Dialogs live in a container created beside
 * the main screen in its parent.
 */
using log4net;
using iGUI;

namespace SocialFishing
{
	public class ActiveOnlyDialogDisplayImpl : iGUI.IDialogDisplay
	{
		private DialogManager m_dialogManager;
		
		private iGUI.iGUIContainer m_mainScreen;
		private iGUIElementEnabler m_mainScreenEnabler;
		
		private iGUI.iGUIContainer m_dialogsContainer;
		
		
		public ActiveOnlyDialogDisplayImpl( iGUI.iGUIContainer mainScreen )
		{
			m_mainScreen = mainScreen;
			// Reuses an enabler already on the main screen or adds one; it is what makes the
			// screen passive.
			m_mainScreenEnabler = m_mainScreen.GetComponent<iGUIElementEnabler>();
			
			if (m_mainScreenEnabler == null)
				m_mainScreenEnabler = m_mainScreen.gameObject.AddComponent<iGUIElementEnabler>();
			
			iGUI.iGUIContainer topLevelContainer = m_mainScreen.GetParentContainer();
			
			// The dialog container is added to the main screen's parent, so the main screen must
			// not be the root.
			IxleNor.Debug.Assert( topLevelContainer != null, "MainScreen should not be root container, it should have parent" );

			m_dialogsContainer = topLevelContainer.addElement<iGUI.iGUIContainer>( new UnityEngine.Rect( 0, 0, 1, 1 )  );
			m_dialogsContainer.ignoreMouseOver = true;
			m_dialogsContainer.name = "DialogsContainer";
			m_dialogsContainer.setOrder( 1 );

			m_dialogManager = new DialogManager();
			m_dialogManager.VisibilityChanged += HandleDialogManagerVisibilityChanged;
		}
		
		private static ILog LOG = LogManager.GetLogger( typeof( ActiveOnlyDialogDisplayImpl ) );
		
		#region Api
			public void ShowWindow( iGUI.IDialog windowToShow )
			{
				// Roots start disabled, so UpdateDialogVisibility sees the enable step and calls
				// OnShow when the dialog becomes active; a dialog queued behind another stays
				// disabled.
				windowToShow.GetRootElement().enabled = false;
				m_dialogManager.ShowDialog( windowToShow, DialogManager.DialogType.Window );
			}
			
			public void ShowPopup( iGUI.IDialog dialogToShow )
			{
				dialogToShow.GetRootElement().enabled = false;
				m_dialogManager.ShowDialog( dialogToShow, DialogManager.DialogType.Popup );
			}
			
			public void ShowAlert( iGUI.IDialog dialogToShow )
			{
				dialogToShow.GetRootElement().enabled = false;
				m_dialogManager.ShowDialog( dialogToShow, DialogManager.DialogType.Alert );
			}
			
			public void HideDialog( iGUI.IDialog dialogToHide )
			{
				LOG.Debug( string.Format( "About to hide dialog due to closing {0}", dialogToHide.GetType() ) );
				// OnHide is called here because the manager drops the dialog from its lists, so it
				// never reaches HiddenDialogs to be hidden there.
				dialogToHide.OnHide();
				m_dialogManager.HideDialog( dialogToHide );
			}

			public iGUI.iGUIContainer GetContainerToDisplay()
			{
				return m_dialogsContainer;
			}
			
			public iGUI.IDialog GetActiveDialog()
			{
				return m_dialogManager.ActiveDialog;
			}
		#endregion
		
		#region UpdateVisibilityFlow
			private void HandleDialogManagerVisibilityChanged()
			{
				UpdateDialogVisibility();
			}
			
			private void UpdateDialogVisibility()
			{
				if( m_dialogManager.ActiveDialog != null )
				{
					DisableScreenInteractions();
				}
				else
				{
					EnableScreenInteractions();
				}
				
				if( m_dialogManager.ActiveDialog != null )
				{
					iGUI.iGUIElement activeRootElement = m_dialogManager.ActiveDialog.GetRootElement();
					// OnShow runs only when the root goes from disabled to enabled; a window kept
					// enabled but passive under a popup becomes active again without a second
					// OnShow.
					if( !activeRootElement.enabled )
					{
						activeRootElement.setEnabled( true );
						LOG.Debug( string.Format( "About to show dialog {0}", m_dialogManager.ActiveDialog.GetType() ) );
						m_dialogManager.ActiveDialog.OnShow();
					}
					activeRootElement.passive = false;
					activeRootElement.setLayer(10);
				}
				
				if( m_dialogManager.DisabledDialogs != null )
				{
					foreach (iGUI.IDialog disabledDialog in m_dialogManager.DisabledDialogs)
					{
						iGUI.iGUIElement rootElement = disabledDialog.GetRootElement();
						
						// The window under a popup stays visible but takes no input, on a lower
						// layer than the active dialog.
						rootElement.setEnabled( true );
						rootElement.passive = true;
						rootElement.setLayer(5);
					}
				}
				
				foreach (iGUI.IDialog hiddenDialog in m_dialogManager.HiddenDialogs)
				{
					iGUI.iGUIElement rootElement = hiddenDialog.GetRootElement();
										 
					// Only dialogs that were enabled get OnHide, so dialogs still waiting in the
					// queue are not told they were hidden.
					if (rootElement.enabled)
					{
						rootElement.setEnabled( false );
						LOG.Debug( string.Format( "About to hide dialog due to another window {0}", hiddenDialog.GetType() ) );
						hiddenDialog.OnHide();
					}
				}
			}
			
			private void DisableScreenInteractions()
			{
				m_mainScreenEnabler.SetPassive( true, 0 );
			}
			
			private void EnableScreenInteractions()
			{
				m_mainScreenEnabler.SetPassive( false, 0.05f );
			}
		#endregion
	}
}
