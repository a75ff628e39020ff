using iGUI;

public partial class TextSmartButtonBase
{
    /// <summary>
    /// The button and the label showing its text; by default the script's button and label fields.
    /// </summary>
    protected virtual void BindComponents(out iGUIButton button, out iGUILabel textLabel)
    {
        button = BindComponent<iGUIButton>("button");
        textLabel = BindComponent<iGUILabel>("buttonLabel");
    }
}
