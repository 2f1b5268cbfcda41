using CommunityToolkit.Maui.Views;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;
using PortalApp.Helpers;
using PortalApp.Services;
using PortalApp.ViewModels;

namespace PortalApp.Views
{
    public partial class ViewLeftBehindShipmentsPage : ContentPage
    {
    }
}
