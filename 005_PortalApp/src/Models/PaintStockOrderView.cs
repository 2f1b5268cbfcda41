namespace PortalApp.Models;

/// <summary>
/// A paint stock order line as the paint grids show it, with its daily order's description.
/// </summary>
public class PaintStockOrderView
{
    public int Id { get; set; }
    public string PoNumber { get; set; }
    public string StoreId { get; set; }
    public int Qty { get; set; }
    public string LineCode { get; set; }
    public string PartNumber { get; set; }
    public string Zone { get; set; } = "Paint";
    public string Description { get; set; }
    public bool Picked { get; set; }
}
