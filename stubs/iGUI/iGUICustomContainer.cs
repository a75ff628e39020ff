// Stand-in for the iGUI GUI asset (namespace iGUI): iGUICustomContainer, a container whose content its script builds.
namespace iGUI
{
	public class iGUICustomContainer : iGUIContainer
	{
	}
}
