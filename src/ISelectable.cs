using iGUI;

/// <summary>
/// A smart object with a selected state; SelectedChanged is raised on a real change.
/// </summary>
public interface ISelectable
{
    bool Selected { get; set; }

    event SmartObjectEventHandler SelectedChanged;
}
