using iGUI;

public partial class SmartButtonBase
{
    /// <summary>
    /// The button the click handlers are wrapped on; by default the script's button field.
    /// </summary>
    protected virtual void BindComponents(out iGUIButton button)
    {
        button = BindComponent<iGUIButton>("button");
    }
}
