namespace PortalApp.Converters;

/// <summary>
/// False for the page button of the page on screen (parameter equals the page number), so only
/// the other pages' buttons are enabled.
/// </summary>
public class PageNumberToInveseBoolConverter : InverseEqualityConverter {
}
