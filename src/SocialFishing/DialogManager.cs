/*
 * Orders open dialogs in two lists and reports which one is active, which is shown but inactive,
 * and which are hidden. Popups and alerts share one list, with alerts inserted at the front, and
 * windows use the other; any popup outranks every window. Every show or hide raises
 * VisibilityChanged.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using IxleNor;

namespace SocialFishing
{
	public class DialogManager
	{
		public enum DialogType
		{
			Alert, // displayed over everything
			Popup, // displayed over windows
			Window // window
		};
		
		public event System.Action VisibilityChanged;
		
		private List<IDialog> m_popups = new List<IDialog>();
		private List<IDialog> m_windows = new List<IDialog>();
		
		public DialogManager() { }
		
		public void ShowDialog( IDialog dialog, DialogType type )
		{
			if( type == DialogType.Popup )
				m_popups.Add( dialog );
			else if( type == DialogType.Alert )
				m_popups.Insert( 0, dialog );
			else if( type == DialogType.Window )
				m_windows.Add( dialog );
			
			OnVisibilityChanged();
		}
		
		public void HideDialog( IDialog dialog )
		{
			Debug.Assert( m_popups.Contains( dialog ) || m_windows.Contains( dialog ), "Dialog type - " + dialog.GetType() );
			
			// Removes the dialog from both lists, so its type need not be known.
			m_popups.Remove( dialog );
			m_windows.Remove( dialog );
			
			OnVisibilityChanged();
		}
		
		public IDialog ActiveDialog
		{
			get
			{
				// With popups [A, P] and windows [W1, W2], A is active, W1 is disabled, and P and
				// W2 are hidden.
				if( m_popups.Count > 0 )
					return m_popups[ 0 ];
				else if( m_windows.Count > 0 )
					return m_windows[ 0 ];
				else
					return null;
			}
		}
		
		public IDialog[] DisabledDialogs
		{
			get
			{
				// Only the first window stays visible under a popup; with no popup it is the
				// active dialog instead.
				if( m_popups.Count > 0 && m_windows.Count > 0 )
					return new IDialog[] { m_windows[ 0 ] };
				else
					return new IDialog[ 0 ];
			}
		}
		
		public IDialog[] HiddenDialogs
		{
			get
			{
				return m_popups.Concat( m_windows ).Except( new IDialog[] { ActiveDialog } ).Except( DisabledDialogs ).ToArray();
			}
		}
		
		private void OnVisibilityChanged()
		{
			if (VisibilityChanged != null)
				VisibilityChanged();
		}
	}
}
