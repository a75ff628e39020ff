// Stand-in for the iGUI GUI asset (namespace iGUI): how a container lays out its items.
namespace iGUI
{
	public enum iGUILayout
	{
		Free,
		Vertical,
		Horizontal
	}
}
