/*
 * Lists warehouse tablets from the local table, each joined with its live connection status from
 * the socket service. GetTabletData takes one snapshot of connected clients, matches each tablet
 * by device name, and replaces TabletData with a new collection. InitializeAsync and the Refresh
 * command both call it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;


namespace PortalApp.ViewModels
{
    public partial class WarehouseTabletsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly ISocketService _socketService;
        private string Userget => Preferences.Get("User", string.Empty);

        /// <summary>
        /// ObservableCollection of WarehouseTablet used by the View
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<WarehouseTabletDataView> tabletData;

        [ObservableProperty]
        private bool isRefreshing;


        public WarehouseTabletsViewModel(IDataService dataService, ISocketService socketService)
        {
            _dataService = dataService;
            _socketService = socketService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await Task.Yield();

            await GetTabletData();

        }


        [RelayCommand]
        private async Task Refresh()
        {
            // Sets IsRefreshing around the reload so a bound refresh indicator shows while the
            // data loads.
            IsRefreshing = true;
            await GetTabletData();
            IsRefreshing = false;
        }
        private async Task GetTabletData()
        {
            // One snapshot serves every tablet, so all rows reflect the same moment of connection
            // state.
            var snapshot = _socketService.GetConnectedClientsSnapshot(); // Thread-safe read
            var tabletdata = await _dataService.GetLocalTableAsync<WarehouseTablet>(null);

            var tabletmapping = tabletdata.Select(t =>
            {
                // A tablet matches a client whose DeviceName is "Whs-Tab" plus its TabNumber;
                // TabNumber 7 matches "Whs-Tab7". With no match, the tablet shows as offline.
                var matchingClient = snapshot
                    .FirstOrDefault(c => c.DeviceName == $"Whs-Tab{t.TabNumber}");

                // An offline tablet gets an empty LastSeen and LoggedUser. An online one gets the
                // client's user and its last-seen time as 12-hour text.
                var model = new WarehouseTabletDataView
                {
                    Id = t.Id,
                    SyncId = t.SyncId,
                    Model = t.Model,
                    Serial = t.Serial,
                    TabNumber = t.TabNumber,
                    Department = t.Department,
                    Employee = t.Employee,
                    Alogin = t.Alogin,
                    DateActive = t.DateActive,
                    IsActive = t.IsActive,
                    IsOnline = matchingClient != null,
                    LastSeen = matchingClient == null ? string.Empty : matchingClient.LastSeen?.ToString("hh:mm:ss tt"),
                    LoggedUser = matchingClient?.User ?? ""

                };

                return model;
            }).ToList();

            // Assigning a new collection raises a change notification for TabletData, so the view
            // rebinds to the whole list at once.
            TabletData = new ObservableCollection<WarehouseTabletDataView>(tabletmapping);
        }

        /// <summary>
        /// Adds the live connection fields to the stored tablet record for display.
        /// </summary>
        public class WarehouseTabletDataView : WarehouseTablet
        {
            public bool IsOnline { get; set; }
            public string LastSeen { get; set; }

            public string LoggedUser { get; set; }
        }

    }
}
