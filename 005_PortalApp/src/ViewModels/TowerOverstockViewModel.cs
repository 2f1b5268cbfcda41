/*
 * Backs a grid of tower overstock entries read from a local table, with edit and insert forms that
 * share one set of bound field properties. InitializeAsync loads the line-code choices and then
 * the entries. GetTowerOverstock reloads AllOverstock sorted by line code and puts the whole list
 * into the grid. Edits are written to the local table, marked dirty and pushed by the sync
 * service. Inserts and deletes first call a stored procedure with a one-row table-valued parameter
 * and change the local table only when that procedure returns rows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.DataGrid;
using Microsoft.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Data;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels;

public partial class TowerOverstockViewModel : ObservableObject, IViewModel
{
    /// <summary>
    /// Reads and writes the local tables; the sync service below pushes rows marked dirty.
    /// </summary>
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    /// <summary>
    /// LoadMore appends PageSize rows after _currentIndex: with 40 rows and index 30,
    /// Skip(30).Take(15) yields 10, the index becomes 40, and further calls return early.
    /// </summary>
    private const int PageSize = 15;
    private int _currentIndex = 0;
    /// <summary>
    /// Set while LoadMore copies a page, so an overlapping call returns at once.
    /// </summary>
    private bool _isLoading = false;
    /// <summary>
    /// Full sorted list; the Id lookups for edit, delete and update search this list rather than
    /// the grid collection.
    /// </summary>
    private List<TowerOverstock> AllOverstock { get; set; }

    [ObservableProperty]
    private ObservableCollection<TowerOverstock> towerOverstockData;

    [ObservableProperty]
    private bool editFormIsOpen;
    
    [ObservableProperty]
    private bool newFormIsOpen;
    
    [ObservableProperty]
    private ObservableCollection<ComboboxItem> lineCodes;
    
    [ObservableProperty]
    private string selectedLine;

    /// <summary>
    /// Users in this list get the edit column hidden when the view initializes.
    /// </summary>
    private List<string> NoEditList = new List<string>
    {
        "VIEWER001",
        "VIEWER002"
    };

    /// <summary>
    /// Choices for the Direction field, which is stored as OSLocation.
    /// </summary>
    public List<string> Directions { get; } = new List<string>
    {
        "Express",
        "N",
        "O",
        "O - Top",
        "P",
        "P - Top",
        "Q",
        "Q - Top",
        "R",
        "S",
        "T",
        "T - Top",
        "Towers",
        "TW 1 W",
        "U - North",
        "U - South",
        "V - North",
        "V - South"
    };
    
    /// <summary>
    /// Choices for the Location field, which is stored as TowerLocation.
    /// </summary>
    public List<string> TowerLocations { get; } = new List<string>
    {
        "TA",
        "TB",
        "TC",
        "TD",
        "TE",
        "TF",
        "TG",
        "TH",
        "TJ",
        "TM",
        "TN",
        "Liquidation"
    };

    /// <summary>
    /// These form fields are shared by the edit and insert forms and are reset after each save or
    /// cancel.
    /// </summary>
    [ObservableProperty]
    private string direction;
    
    [ObservableProperty]
    private string location;
    
    [ObservableProperty]
    private string recBay;
    
    [ObservableProperty]
    private bool highLift;

    /// <summary>
    /// Id of the row open in the edit form; 0 when none is open.
    /// </summary>
    [ObservableProperty]
    private int editId;
    
    [ObservableProperty]
    private bool editColumnVisible;
    /// <summary>
    /// Read from preferences on each access; an empty string when no user is stored.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);

    public TowerOverstockViewModel(IDataService dataService, IDataSyncService syncService)
    {
        // Starts with an empty collection so the grid has a non-null source before InitializeAsync
        // runs.
        TowerOverstockData = new ObservableCollection<TowerOverstock>();
        EditColumnVisible = true;
        _dataService = dataService;
        _syncService = syncService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Returns control to the caller before the loading work continues.
        await Task.Yield();

        EditColumnVisible = !NoEditList.Contains(User);

        _currentIndex = 0;
        TowerOverstockData = new ObservableCollection<TowerOverstock>();
        
        // Line codes load before the entries.
        await GetLineCodes();
        await GetTowerOverstock();
    }

    [RelayCommand]
    private async Task LoadMore()
    {
        if (_isLoading)
            return;

        // Stops once every row in AllOverstock has been added.
        if (_currentIndex >= AllOverstock.Count)
            return;

        _isLoading = true;

        var nextItems = AllOverstock
            .Skip(_currentIndex)
            .Take(PageSize)
            .ToList();

        foreach (var item in nextItems)
        {
            TowerOverstockData.Add(item);
        }
        
        _currentIndex += nextItems.Count;
        _isLoading = false;
    }

    [RelayCommand]
    private async Task EditOverstock(CellData cell)
    {
        // The grid row gives only the Id; the values are taken from the matching AllOverstock
        // entry.
        if (cell.Item is TowerOverstock towerOverstock)
        {
            var id = towerOverstock.Id;
            
            var overstock = AllOverstock
                .FirstOrDefault(o => o.Id == id);

            if (overstock is not null)
            {
                // Copies the row into the shared form fields and opens the edit form; EditId keeps
                // the row's Id.
                SelectedLine = overstock.LineCode;
                Direction = overstock.OSLocation;
                Location = overstock.TowerLocation;
                RecBay = overstock.RecBay;
                HighLift = overstock.HighLift;
                EditId = overstock.Id;
                EditFormIsOpen = true;
            }
        }
    }

    [RelayCommand]
    private void InsertNewOverstock()
    {
        NewFormIsOpen = true;
    }

    [RelayCommand]
    private async Task DeleteOverstock(CellData cell)
    {
        if (cell.Item is TowerOverstock towerOverstock)
        {
            var id = towerOverstock.Id;
            var overstock = AllOverstock
                .FirstOrDefault(o => o.Id == id);

            // The user must confirm the dialog; Cancel leaves the data and the form fields
            // unchanged.
            var confirmation = await Application.Current.MainPage
                .DisplayAlert("Confirm Deletion",
                    "Delete Overstock Entry?",
                    "Okay", 
                    "Cancel");

            if (confirmation && overstock is not null)
            {
                // The device name is sent as @userId.
                var user = DeviceManager.DeviceName;

                // The entry is wrapped in a one-row DataTable and passed as a structured parameter
                // of the named table type.
                var param = new[]
                {
                    new SqlParameter("@overstock", new List<TowerOverstock> { overstock }.ToDataTable())
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "dbo.towerOverstock_Tvp"
                    },
                    new SqlParameter("@userId", user)
                };

                var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteTowerOverstock", param);

                // The local row is removed only when the procedure returns rows, but the grid is
                // reloaded either way.
                if (result.Any())
                {
                    await _dataService.RemoveLocalAsync(overstock);
                }
                
                // Resets paging and empties the grid before reloading from the local table.
                _currentIndex = 0;
                TowerOverstockData.Clear();
            
                await GetTowerOverstock();

                SelectedLine = null;
                Direction = null;
                Location = null;
                RecBay = null;
                HighLift = false;
                NewFormIsOpen = false;
            }
        }
    }
    
    [RelayCommand]
    private async Task UpdateItem(int id)
    {
        // The edited values come from the form fields, not from the grid row.
        var overstock = AllOverstock
            .FirstOrDefault(o => o.Id == id);

        if (overstock is not null)
        {
            overstock.LineCode = SelectedLine;
            overstock.OSLocation = Direction;
            overstock.TowerLocation = Location;
            overstock.RecBay = RecBay;
            overstock.HighLift = HighLift;
            // IsDirty and the "Client" source mark the row for the push below.
            overstock.IsDirty = true;
            overstock.SyncSource = "Client";
            
            await _dataService.UpdateLocalAsync(overstock);

            _currentIndex = 0;
            
            await GetTowerOverstock();
            
            SelectedLine = null;
            Direction = null;
            Location = null;
            RecBay = null;
            HighLift = false;
            EditId = 0;
            EditFormIsOpen = false;
            
            // Sends the pending local change after the grid has been refreshed.
            _syncService.PushPendingChanges();
        }
    }
    
    [RelayCommand]
    private async Task InsertItem()
    {
        var overstock = new TowerOverstock();

        if (overstock is not null)
        {
            // A new SyncId is created for each insert.
            overstock.SyncId = Guid.NewGuid().ToString();
            overstock.LineCode = SelectedLine;
            overstock.OSLocation = Direction;
            overstock.TowerLocation = Location;
            overstock.RecBay = RecBay;
            overstock.HighLift = HighLift;
            overstock.IsDirty = true;
            
            var user = DeviceManager.DeviceName;

            var param = new[]
            {
                new SqlParameter("@overstock", new List<TowerOverstock> { overstock }.ToDataTable())
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "dbo.towerOverstock_Tvp"
                },
                new SqlParameter("@userId", user)
            };

            var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_insertTowerOverstock", param);

            // With no rows returned, nothing is saved locally and the form stays open with its
            // values.
            if (result.Any())
            {
                var dto = result.FirstOrDefault();
                // The local row takes its Id from the first row the server returns.
                overstock.Id = dto.Id;

                await _dataService.InsertLocalAsync(overstock);
        
                _currentIndex = 0;
            
                await GetTowerOverstock();
                
                SelectedLine = null;
                Direction = null;
                Location = null;
                RecBay = null;
                HighLift = false;
                NewFormIsOpen = false;
                
                _syncService.PushPendingChanges();
            }
        }
    }
    
    [RelayCommand]
    private void CancelEdit()
    {
        // Discards the edit form's values without saving.
        SelectedLine = null;
        Direction = null;
        Location = null;
        RecBay = null;
        HighLift = false;
        EditId = 0;
        EditFormIsOpen = false;
    }
    
    [RelayCommand]
    private void CancelInsert()
    {
        // Discards the insert form's values without saving.
        SelectedLine = null;
        Direction = null;
        Location = null;
        RecBay = null;
        HighLift = false;
        EditId = 0;
        NewFormIsOpen = false;
    }

    private async Task GetLineCodes()
    {
        // Duplicate line codes collapse into one sorted list, where each item's display text and
        // value are the same code.
        var locations = await _dataService.GetLocalTableAsync<WarehouseLineCode>();

        LineCodes = new ObservableCollection<ComboboxItem>(
            locations
            .Select(l => l.LineCode)
            .Distinct()
            .OrderBy(l => l)
            .Select(l => new ComboboxItem
            {
                DisplayText = l,
                Value = l
            }));
    }
    
    private async Task GetTowerOverstock()
    {
        AllOverstock = await _dataService.GetLocalTableAsync<TowerOverstock>();

        // Sorting by line code sets the order in which rows show in the grid.
        AllOverstock = AllOverstock
            .OrderBy(l => l.LineCode)
            .ToList();
        
        TowerOverstockData = new ObservableCollection<TowerOverstock>(AllOverstock);
        // The whole list is already shown, so the index equals the count and LoadMore has nothing
        // left to add.
        _currentIndex = TowerOverstockData.Count;
    }
}
