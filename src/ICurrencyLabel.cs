using iGUI;

/// <summary>
/// A smart object showing an amount with its currency icon.
/// </summary>
public interface ICurrencyLabel
{
    void SetValue(string amount, Currency currency);
}
