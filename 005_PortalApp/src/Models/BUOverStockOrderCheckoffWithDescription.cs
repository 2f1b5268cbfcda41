namespace PortalApp.Models;

/// <summary>
/// A BU/OVER checkoff line with its daily order's description.
/// </summary>
public class BUOverStockOrderCheckoffWithDescription : BUOverStockOrderCheckoff
{
    public string Description { get; set; }
}
