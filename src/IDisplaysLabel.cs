/// <summary>
/// A smart object showing a text.
/// </summary>
public interface IDisplaysLabel
{
    void SetLabel(string text);
}
