namespace PortalApp.Models;

/// <summary>
/// One entry of a combo box: the text shown and the value it stands for.
/// </summary>
public class ComboboxItem
{
    public ComboboxItem() { }

    public ComboboxItem(string displayText, object value) => (DisplayText, Value) = (displayText, value);

    public string DisplayText { get; set; }
    public object Value { get; set; }
}
