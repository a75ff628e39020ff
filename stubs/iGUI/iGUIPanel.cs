// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIPanel, a container with a label and a background.
using UnityEngine;

namespace iGUI
{
	public class iGUIPanel : iGUIContainer
	{
		public GUIContent label = new GUIContent(string.Empty);
		public Color backgroundColor = Color.white;

		public void setBackgroundColor(Color color)
		{
			backgroundColor = color;
		}

		/// <summary>Layers are only drawing order, and nothing is drawn.</summary>
		public void refreshLayers()
		{
		}
	}
}
