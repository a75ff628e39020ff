// Stand-in for the iGUI GUI asset (namespace iGUI): the kind of the loading indicator.
namespace iGUI
{
	public enum iGUILoading
	{
		Animated
	}
}
