// Stand-in for the iGUI GUI asset (namespace iGUI): iGUILabel, a text element.
using UnityEngine;

namespace iGUI
{
	public class iGUILabel : iGUIElement
	{
		public GUIContent label = new GUIContent(string.Empty);
		public Color shadowColor = new Color(0, 0, 0, 1);
	}
}
