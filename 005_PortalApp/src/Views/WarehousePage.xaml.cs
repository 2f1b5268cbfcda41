/*
 * Menu page whose three click handlers each await the navigation service passed to the
 * constructor, opening one inspection page chosen by type argument.
 */
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Reflection.Metadata;
using Color = System.Drawing.Color;
using Font = Microsoft.Maui.Graphics.Font;
using Page = Microsoft.Maui.Controls.Page;

namespace PortalApp.Views;

public partial class WarehousePage : ContentPage
{
    readonly INavigationService navService;

    public WarehousePage(INavigationService navService)
    {
        InitializeComponent();
        this.navService = navService;
    }

    /// <summary>
    /// Async void matches the event-handler signature, so an exception from the navigation call is
    /// not returned to a caller but surfaces on the UI context.
    /// </summary>
    async void ForkliftInspectionButton_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ForkliftInspectionPage>();
    }

    async void ExtinguisherInspectionPage_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<ExtinguisherInspectionPage>();
    }

    async void WarehouseInspectionPage_Clicked(object sender, EventArgs e)
    {
        await navService.GoToPageAsync<WarehouseInspectionPage>();
    }
}
