/*
 * Loads today's overstock requests from local storage and exposes them as a bindable collection,
 * with unfulfilled requests first. InitializeAsync and the refresh command both go through
 * GetOverstockRequests. That method picks its filter by whether the stored user is in the express
 * list. A member of that list sees requests from every listed member, and anyone else sees only
 * their own.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Models;

namespace PortalApp.ViewModels;

public partial class ViewRequestedOverstockViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;

    /// <summary>
    /// Read on every access, so a changed "User" preference applies at the next query. An unset
    /// preference gives an empty string.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);
    
    private List<string> ExpressUsers = new List<string>()
    {
        "USRONE001", 
        "USRTWO001",
        "USRTHR001"
    };

    [ObservableProperty] private ObservableCollection<OverstockRequest> userRequestData;
    
    public ViewRequestedOverstockViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Lets InitializeAsync return to its caller before the local query runs.
        await Task.Yield();
        
        await GetOverstockRequests();
    }

    [RelayCommand]
    private async Task RefreshData()
    {
        await GetOverstockRequests();
    }
    
    private async Task GetOverstockRequests()
    {
        var requests = new List<OverstockRequest>();

        // The express branch matches on the request's Employee being any list member, not on the
        // current user.
        if (ExpressUsers.Contains(User))
        {
            requests = await _dataService.GetLocalTableAsync<OverstockRequest>(o => ExpressUsers.Contains(o.Employee) && o.DateRequested.Date == DateTime.Today.Date);
        }
        else
        {
            requests = await _dataService.GetLocalTableAsync<OverstockRequest>(o => o.Employee == User && o.DateRequested.Date == DateTime.Today.Date);
        }
        
        // An empty result still replaces the collection, so rows from an earlier load are cleared.
        if (!requests.Any())
        {
            UserRequestData = new ObservableCollection<OverstockRequest>();
            return;
        }

        // Ordering by a bool puts false before true, so open requests come first. OrderBy is
        // stable, so each group keeps the local table's order.
        UserRequestData = new ObservableCollection<OverstockRequest>(requests.OrderBy(r => r.IsFulfilled));
    }
}
