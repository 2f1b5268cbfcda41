namespace PortalApp.Views;

public partial class WarehouseInspectionPage : ContentPage
{
}
