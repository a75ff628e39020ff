// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIButton; its click runs clickCallback (iGUIElement.click).
using UnityEngine;

namespace iGUI
{
	public class iGUIButton : iGUIElement
	{
		public GUIContent label = new GUIContent(string.Empty);
	}
}
