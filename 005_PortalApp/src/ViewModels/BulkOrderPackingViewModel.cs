/*
 * Works from two local reads made together: the bulk-zone StockOrderCheckoff rows, which are what
 * gets saved, and a joined view of the same lines with order details, which drives the store list
 * and the grid. Completing a store marks its unpacked lines as confirmed by the current user and
 * saves them. It then asks the sync service to push pending changes and reloads. After the reload
 * the store leaves the list, because none of its lines is still unpacked.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;

namespace PortalApp.ViewModels;

/// <summary>
/// Packing of bulk orders: pick a store whose bulk lines are picked, check its lines and
/// complete, which marks them packed as order packing does.
/// </summary>
public partial class BulkOrderPackingViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// The signed-in user name from preferences, or empty when none is stored; it is stamped on
    /// confirmed lines.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);
    private List<StockOrderCheckoff> Checkoffs { get; set; } = new();
    private List<StockOrderCheckoffView> Views { get; set; } = new();

    /// <summary>
    /// Confirmed on StockOrderCheckoffs is the pack flag, read here as PackConfirmed. The LEFT JOIN
    /// keeps lines that have no matching daily order, and for those Tdg and Description are null.
    /// </summary>
    private const string GetStockQuery = @"
            SELECT s.Id, s.SyncId, s.PoNumber, s.StoreId, s.SequenceId, d.Tdg, s.Quantity, s.Linecode, s.PartNumber, s.Zone, d.Description,
                s.PickConfirmed, s.Confirmed AS PackConfirmed
            FROM StockOrderCheckoffs s
            LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
            WHERE s.Zone LIKE 'BU%'
            ORDER BY s.StoreId, s.Zone, s.SequenceId";

    [ObservableProperty] private ObservableCollection<string> availableStores = new();
    [ObservableProperty] private string selectedItem;
    [ObservableProperty] private string labelText;
    [ObservableProperty] private bool orderGridVisible;
    [ObservableProperty] private ObservableCollection<StockOrderCheckoffView> orderGridData = new();
    [ObservableProperty] private string itemSumText;
    [ObservableProperty] private bool isRefreshing;

    public BulkOrderPackingViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Uses the same BU zone filter as the view query, so the lines saved on completion are the
        // ones the grid showed.
        Checkoffs = await _dataService.GetLocalTableAsync<StockOrderCheckoff>(c => c.Zone != null && c.Zone.StartsWith("BU"));
        Views = await _dataService.RunLocalQueryAsync<StockOrderCheckoffView>(GetStockQuery);
        // A store is ready once all its bulk lines are picked and some are not yet packed.
        var stores = Views.GroupBy(v => v.StoreId).Where(g => g.All(v => v.PickConfirmed) && g.Any(v => !v.PackConfirmed)).Select(g => g.Key).OrderBy(s => s);
        AvailableStores = new(stores);
        LabelText = $"{AvailableStores.Count} store(s) ready to pack";
        SelectedItem = null;
        // Called directly because setting SelectedItem to the value it already holds, such as null
        // again, does not raise the change handler, and the grid must still be rebuilt from the
        // new Views.
        OnSelectedItemChanged(null);
    }

    [RelayCommand]
    private async Task Refresh()
    {
        await InitializeAsync();
        IsRefreshing = false;
    }

    partial void OnSelectedItemChanged(string value)
    {
        OrderGridData = new(Views.Where(v => v.StoreId == value));
        OrderGridVisible = OrderGridData.Any();
        // Adds up the quantities of the shown lines: lines of 2, 4 and 1 give "7 items", and no
        // lines give "0 items".
        ItemSumText = $"{OrderGridData.Sum(v => v.Quantity)} items";
    }

    [RelayCommand]
    private async Task CompleteCheckoff()
    {
        if (string.IsNullOrEmpty(SelectedItem)) { return; }
        if (!await Application.Current.Windows[0].Page.DisplayAlert("Confirm Completion", $"Complete bulk packing for {SelectedItem}?", "Okay", "Cancel"))
            return;
        // Only lines not yet packed are stamped, so a line already confirmed keeps its first user
        // and date.
        var lines = Checkoffs.Where(c => c.StoreId == SelectedItem && !c.Confirmed).ToList();
        foreach (var c in lines)
        {
            c.Confirmed = true;
            c.ConfirmedBy = User;
            c.DateConfirmed = DateTime.Now;
            c.IsDirty = true;
        }
        await _dataService.UpdateLocalAsync(lines, true);
        _syncService.PushPendingChanges();
        // The reload drops the completed store from the list and clears the selection.
        await InitializeAsync();
    }
}
