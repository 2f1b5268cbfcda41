namespace PortalApp.Models;

/// <summary>
/// A stock order checkoff line joined to its daily order's description, as the order queries
/// select it.
/// </summary>
public class StockOrderCheckoffView
{
    public int Id { get; set; }
    public string SyncId { get; set; }
    public string PoNumber { get; set; }
    public string StoreId { get; set; }
    public int SequenceId { get; set; }
    public string Tdg { get; set; }
    public int Quantity { get; set; }
    public string Linecode { get; set; }
    public string PartNumber { get; set; }
    public string Zone { get; set; }
    public string Description { get; set; }
    public bool PickConfirmed { get; set; }
    public bool PackConfirmed { get; set; }
}
