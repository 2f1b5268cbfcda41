/*
 * Shows a floor-plan safety inspection by loading checkoff rows and the single inspection record
 * from local storage, turning the current floor's checkoffs into positioned icon items, and
 * letting the user toggle items and finish the inspection. Each command that changes data saves it
 * locally, reloads both tables, rebuilds the icon list and then asks the sync service to push
 * pending changes, so the view reflects stored data. InitializeAsync must run before any command
 * or swipe, because AllCheckoffs and Inspection are only set by GetCheckoffs. Zoom changes rescale
 * the map and icon widths together.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;


namespace PortalApp.ViewModels;

public partial class SafetyInspectionViewModel : ObservableObject, IViewModel
{
    #region fields.......................

    protected readonly IDataService _dataService;
    readonly IDataSyncService _syncService;

    /// <summary>
    /// Widths at zoom 0; OnZoomLevelChanged multiplies both by the same scale.
    /// </summary>
    static readonly double BaseMapWidth = 800;
    static readonly double BaseIconWidth = 24;  

    /// <summary>
    /// Read from preferences on every access; empty when no user has been stored.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);
    
    [ObservableProperty]
    private double zoomLevel;

    [ObservableProperty]
    private bool isRefreshing;

    [ObservableProperty]
    public ObservableCollection<SafetyItemModal> safetyItems;    

    [ObservableProperty]
    private bool completeButtonEnabled;
                        
    protected List<SafetyItemCheckoff> AllCheckoffs { get; set; }
    protected CompletedSafetyInspection Inspection { get; set; }
    string Floor { get; set; } = "Main";

    [ObservableProperty]
    private double mapWidth = BaseMapWidth;

    [ObservableProperty]
    private double iconWidth = BaseIconWidth;

    /// <summary>
    /// Keyed by FloorId, with proportional AbsoluteLayout positions from 0 to 1 and auto size.
    /// BuildIconMap indexes this directly, so every Main checkoff's FloorId needs an entry here or
    /// the lookup throws.
    /// </summary>
    public static readonly Dictionary<int, Rect> MainFloorPositions = new()
    {
        { 1, new Rect(0.200, 0.130, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 2, new Rect(0.800, 0.130, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 3, new Rect(0.200, 0.240, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 4, new Rect(0.535, 0.240, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 5, new Rect(0.535, 0.330, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 6, new Rect(0.650, 0.300, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 7, new Rect(0.200, 0.365, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 8, new Rect(0.710, 0.365, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 9, new Rect(0.200, 0.405, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 10, new Rect(0.485, 0.375, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 11, new Rect(0.485, 0.405, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 12, new Rect(0.105, 0.438, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 13, new Rect(0.895, 0.410, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 14, new Rect(0.135, 0.480, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 15, new Rect(0.120, 0.580, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 16, new Rect(0.485, 0.570, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 17, new Rect(0.800, 0.600, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 18, new Rect(0.270, 0.780, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 19, new Rect(0.560, 0.780, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) }
    };

    /// <summary>
    /// Used for every floor name other than "Main", which in practice means "Upstairs".
    /// </summary>
    public static readonly Dictionary<int, Rect> SecondFloorPositions = new()
    {
        { 1, new Rect(0.130, 0.600, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) },
        { 2, new Rect(0.130, 0.800, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize) }
    };

    /// <summary>
    /// Keys are an ItemType followed by "Checked" or "Unchecked". Only the Hose, EyeWash and
    /// Extinguisher types have entries, so any other type makes SafetyItemModal.Icon throw.
    /// </summary>
    static Dictionary<string, string> IconDictionary = new()
    {                
        { "HoseUnchecked", "hosered.png" },
        { "HoseChecked", "hosegreen.png" },
        { "EyeWashUnchecked", "eyewashred.png" },
        { "EyeWashChecked", "eyewashgreen.png" },
        { "ExtinguisherUnchecked", "extinguisherred.png" },
        { "ExtinguisherChecked", "extinguishergreen.png" }
    };

    #endregion

    #region constructor..................

    public SafetyInspectionViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;        
    }
    #endregion

    #region methods......................

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Hands control back to the caller before the loading work starts.
        await Task.Yield();
        // Each initialization returns to the main floor. Resetting ZoomLevel to 0 restores the
        // base widths through OnZoomLevelChanged whenever the zoom was not already 0.
        Floor = "Main";
        ZoomLevel = 0;
        await GetCheckoffs();      
        await BuildIconMap();        
    }

    [RelayCommand]
    async Task CheckItem(int id)
    {
        // Finds the tapped item in the loaded list. Toggling means a second tap unchecks it.
        var item = AllCheckoffs.FirstOrDefault(i => i.Id == id) as SafetyItemCheckoff;
        item.Inspected = !item.Inspected;
        item.IsDirty = true;

        await SaveCheckoff(item);
        // Reloads after saving, so icon colors and the button state come from what was stored
        // rather than from the in-memory edit.
        await GetCheckoffs();
        await BuildIconMap();

        _syncService.PushPendingChanges("");
    }

    [RelayCommand]
    async Task CompleteInspection()
    {
        // An inspection that is already completed is never completed or re-stamped a second time.
        if (Inspection == null || Inspection.Completed)
            return;

        // Asks on the first window's page, and only "Accept" goes on to stamp and save.
        if (await Application.Current.Windows[0].Page.DisplayAlert("Complete Inspection",
                "Complete the current safety inspection?", "Accept", "Cancel"))
        {
            // Records the completion time and the stored user, and marks the record dirty so the
            // following push includes it.
            Inspection.Completed = true;
            Inspection.InspectionDate = DateTime.Now;
            Inspection.InspectedBy = User;
            Inspection.IsDirty = true;

            await SaveInspection();
            await GetCheckoffs();
            await BuildIconMap();

            _syncService.PushPendingChanges("");
        }
    }
    protected virtual Task SaveCheckoff(SafetyItemCheckoff item) => _dataService.UpdateLocalAsync(item, true);

    protected virtual Task SaveInspection() => _dataService.UpdateLocalAsync(Inspection, true);

    protected virtual async Task GetCheckoffs()
    {         
        AllCheckoffs = await _dataService.GetLocalTableAsync<SafetyItemCheckoff>(null);
        var inspections = await _dataService.GetLocalTableAsync<CompletedSafetyInspection>(null);
        // Only the first inspection row is used. First throws if the table is empty.
        Inspection = inspections.First();
    }

    async Task BuildIconMap()
    {        
        var pos = Floor == "Main" ? MainFloorPositions : SecondFloorPositions;

        // Empties the old collection, then replaces it with a new one; setting SafetyItems raises
        // change notification.
        SafetyItems?.Clear();

        var checkoffs = AllCheckoffs.Where(x => x.Location == Floor).ToList();
        // Items are ordered by FloorId, so icons are created in floor-position order.
        SafetyItems = new ObservableCollection<SafetyItemModal>(checkoffs.OrderBy(x => x.FloorId)
            .Select(item => new SafetyItemModal
               {
                   Id = item.Id,
                   FloorId = item.FloorId,
                   ItemType = item.ItemType,
                   Bounds = pos[item.FloorId],
                   IsInspected = item.Inspected
               }));

        // Needs every checkoff on both floors to be inspected, not just those on the shown floor,
        // and the inspection must still be open.
        CompleteButtonEnabled = AllCheckoffs.All(c => c.Inspected) && !Inspection.Completed;      
    }

    partial void OnZoomLevelChanged(double oldValue, double newValue)
    {
        // ZoomLevel is a double, so for example 50 gives a scale of 1.5, a map width of 1200 and
        // an icon width of 36.
        double scale = 1 + (ZoomLevel/100);
                
        MapWidth = BaseMapWidth * scale;
        IconWidth = BaseIconWidth * scale;
    }

    public async void HandleSwipe()
    {
        // Switches between the two floors and rebuilds only the icons. Checkoffs are not reloaded.
        Floor = Floor == "Main" ? "Upstairs" : "Main";
        
        await BuildIconMap();
    }
       
    #endregion

    #region Observable models and commands..............

    public partial class SafetyItemModal : ObservableObject
    {
        public int Id { get; set; }
        public int FloorId { get; set; }
        public string ItemType { get; set; }
        
        public Rect Bounds { get; set; }
        
        /// <summary>
        /// Computed from ItemType and state, for example "Hose" with IsInspected true gives
        /// "HoseChecked", which maps to hosegreen.png.
        /// </summary>
        public string Icon => IconDictionary[ItemType + (IsInspected ? "Checked" : "Unchecked")];

        [ObservableProperty]
        private bool isInspected;

        partial void OnIsInspectedChanged(bool value)
        {
            // Icon has no backing field, so the view learns it changed only through this
            // notification.
            OnPropertyChanged(nameof(Icon));
        }
    }

    #endregion
}
