/// <summary>
/// A smart object that sizes itself to its content.
/// </summary>
public interface IAutoSizeable
{
    void AutoSize();
}
