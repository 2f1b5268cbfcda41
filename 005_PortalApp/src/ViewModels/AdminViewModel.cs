/*
 * Loads the app users from the local table for a picker. Choosing a user builds a single grid row
 * of role checks from the user's Roles text. Tapping a role column flips that role, saves the user
 * locally and rebuilds the row from the saved value. A separate command stops sync, asks the sync
 * service to reseed the order tables, shows the outcome in LoadingText and resumes sync.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// User management: pick an app user and tick the department roles it holds; app management:
/// reseed the order tables.
/// </summary>
public partial class AdminViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// The loaded users; the picker, the grid row and role taps all look users up here by UserName,
    /// so the first match wins if names repeat.
    /// </summary>
    private List<AppUser> Users { get; set; } = new();

    /// <summary>
    /// One row per selected user: a check per department role.
    /// </summary>
    public partial class AppUserDto : ObservableObject
    {
        public string UserName { get; set; }
        [ObservableProperty] private bool towers;
        [ObservableProperty] private bool bulk;
        [ObservableProperty] private bool tires;
        [ObservableProperty] private bool express;
        [ObservableProperty] private bool returns;
        [ObservableProperty] private bool shipping;
        [ObservableProperty] private bool transfers;
    }

    [ObservableProperty] private ObservableCollection<ComboboxItem> appUsers = new();
    [ObservableProperty] private string selectedUser;
    [ObservableProperty] private ObservableCollection<AppUserDto> userData = new();
    [ObservableProperty] private bool userGridVisible;
    [ObservableProperty] private bool indicatorRunning;
    [ObservableProperty] private bool indicatorVisible;
    [ObservableProperty] private string loadingText;

    public AdminViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        Users = await _dataService.GetLocalTableAsync<AppUser>();
        AppUsers = new(Users.OrderBy(u => u.UserName).Select(u => new ComboboxItem { DisplayText = u.UserName, Value = u.UserName }));
    }

    partial void OnSelectedUserChanged(string value)
    {
        // A name not found in Users, null included, hides the grid and leaves the previous row in
        // UserData.
        var user = Users.FirstOrDefault(u => u.UserName == value);
        UserGridVisible = user is not null;
        if (user is null)
            return;
        // Role checks match exact names and case, so a stored "towers" shows unchecked.
        var roles = Roles(user);
        UserData = new() { new AppUserDto {
            UserName = user.UserName, Towers = roles.Contains("Towers"), Bulk = roles.Contains("Bulk"), Tires = roles.Contains("Tires"),
            Express = roles.Contains("Express"), Returns = roles.Contains("Returns"), Shipping = roles.Contains("Shipping"), Transfers = roles.Contains("Transfers") } };
    }

    /// <summary>
    /// Toggles the role named by the tapped column for the selected user and saves the user's
    /// roles, joined by ", " as the shell reads them.
    /// </summary>
    public async void HandleRowTap(string role)
    {
        var user = Users.FirstOrDefault(u => u.UserName == SelectedUser);
        var row = UserData.FirstOrDefault();
        if (user is null || row is null)
            return;
        var roles = Roles(user);
        // Remove returns false when the role is absent, so this one step clears a held role or
        // adds a missing one. For Towers and Bulk, a tap on Tires gives "Towers, Bulk, Tires", and
        // a tap on Bulk gives "Towers".
        if (!roles.Remove(role))
            roles.Add(role);
        user.Roles = string.Join(", ", roles);
        await _dataService.UpdateLocalAsync(user, false);
        // Rebuilds the grid row from the saved Roles so that the checks follow the stored value.
        OnSelectedUserChanged(SelectedUser);
    }

    [RelayCommand]
    private async Task ReseedOrderTables()
    {
        IndicatorVisible = IndicatorRunning = true;
        LoadingText = "Seeding Order Tables...";
        try
        {
            // Sync is paused while the order tables are reseeded and resumed whatever the outcome.
            _syncService.Stop();
            await _syncService.ForceReseedOrderTablesAsync();
            LoadingText = "Order Tables seeded successfully!";
        }
        catch (Exception ex)
        {
            LoadingText = $"Error: {ex.Message}";
        }
        finally
        {
            _syncService.Resume();
            IndicatorVisible = IndicatorRunning = false;
        }
    }

    /// <summary>
    /// Null Roles gives an empty list; TrimEntries and RemoveEmptyEntries make "A,B", "A, B" and
    /// "A,,B" all give A and B.
    /// </summary>
    private static List<string> Roles(AppUser user) =>
        (user.Roles ?? string.Empty).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).ToList();
}
