/*
 * Choosing a kit location loads the item list through the "Warehouse" connection and shows the
 * form. Each tap on an item steps its request count. Sending inserts one request row for each item
 * with a count above zero, tagged with the location and the signed-in user. After a successful
 * send the form resets by clearing the location.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Monthly first aid kit inspection: pick a kit, tap the Request cell of each item to ask for
/// more, then send the requests that the inspections report reads back.
/// </summary>
public partial class FirstAidInspectionViewModel : ObservableObject, IViewModel
{
    public List<string> KitLocations { get; } = ["Bulk", "Returns", "Express", "Cafeteria", "T1 Down", "T1 Up", "T2 Down", "T2 Up", "Penthouse"];

    [ObservableProperty] private string selectedLocation;
    [ObservableProperty] private ObservableCollection<FirstAidItem> inspectionItems = new();
    [ObservableProperty] private bool formVisible;
    [ObservableProperty] private bool commentsColumnVisible;
    [ObservableProperty] private bool sendButtonEnabled;
    [ObservableProperty] private LayoutOptions buttonPlacement = LayoutOptions.Start;

    [RelayCommand]
    public async Task InitializeAsync()
    {
        SelectedLocation = null;
        FormVisible = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// The item query has no location filter, so every kit gets the same list; the location is
    /// recorded only with each request.
    /// </summary>
    async partial void OnSelectedLocationChanged(string value)
    {
        FormVisible = !string.IsNullOrEmpty(value);
        if (!FormVisible)
            return;
        try
        {
            var items = await SqlDataProvider.GetListFromQueryStringAsync<FirstAidItem>("SELECT * FROM firstAidItems ORDER BY id;", "Warehouse");
            InspectionItems = new(items);
            // The comments column, and the button moved to the end, appear only when at least one
            // item has comments.
            CommentsColumnVisible = items.Any(i => !string.IsNullOrEmpty(i.Comments));
            ButtonPlacement = CommentsColumnVisible ? LayoutOptions.End : LayoutOptions.Start;
        }
        catch (Exception ex)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("First Aid", $"Kit items could not be loaded: {ex.Message}", "OK");
        }
        // Every load, a failed one included, starts with sending disabled until a tap sets a
        // request.
        SendButtonEnabled = false;
    }

    /// <summary>
    /// Each tap asks for one more of the item, up to the quantity the kit requires, then back to
    /// none.
    /// </summary>
    public async Task HandleTap(FirstAidItem item)
    {
        // With QuantityRequired 3 the taps go 0, 1, 2, 3, 0; with QuantityRequired 0 the request
        // stays 0.
        item.Request = item.Request >= item.QuantityRequired ? 0 : item.Request + 1;
        SendButtonEnabled = InspectionItems.Any(i => i.Request > 0);
        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task SendRequest()
    {
        var user = Preferences.Get("User", string.Empty);
        try
        {
            // Each insert is a separate statement, so if one fails the earlier ones are already
            // stored and the form stays as it was.
            foreach (var item in InspectionItems.Where(i => i.Request > 0))
            {
                await SqlDataProvider.RunQueryAsync(
                    "INSERT INTO firstAidItemRequests (syncId, item, [location], quantityRequired, request, dateRequested, requestedBy) VALUES (NEWID(), @item, @location, @qty, @request, GETDATE(), @user);",
                    new SqlParameter("@item", item.Item), new SqlParameter("@location", SelectedLocation), new SqlParameter("@qty", item.QuantityRequired),
                    new SqlParameter("@request", item.Request), new SqlParameter("@user", user));
            }
            await Application.Current.Windows[0].Page.DisplayAlert("First Aid", "Request sent.", "OK");
            // Clearing the location runs the change handler with null, which hides the form.
            await InitializeAsync();
        }
        catch (Exception ex)
        {
            await Application.Current.Windows[0].Page.DisplayAlert("First Aid", $"Request could not be sent: {ex.Message}", "OK");
        }
    }
}
