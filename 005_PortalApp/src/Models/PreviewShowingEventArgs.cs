namespace PortalApp.Models;

/// <summary>
/// Raised when an order preview is about to show, with the number of stores it covers.
/// </summary>
public class PreviewShowingEventArgs(int storeCount) : EventArgs
{
    public int StoreCount { get; } = storeCount;
}
