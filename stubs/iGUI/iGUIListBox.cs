// Stand-in for the iGUI GUI asset (namespace iGUI): iGUIListBox, a list container.
namespace iGUI
{
	public class iGUIListBox : iGUIContainer
	{
	}
}
