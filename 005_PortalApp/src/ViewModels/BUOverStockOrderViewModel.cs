/*
 * Loads the checkoff table and a joined grid projection from the local database, and lets a tap
 * toggle a row's pick confirmation. InitializeAsync fills the cached Checkoffs list that HandleTap
 * searches, so it must finish before any tap is handled. Each tap saves the changed row, reloads
 * both the cache and the grid, and then asks the sync service to push pending changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class BUOverStockOrderViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        /// <summary>
        /// Read once per instance; it is an empty string when no user has been stored.
        /// </summary>
        private string User { get; } = Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);
        private List<BUOverStockOrderCheckoff> Checkoffs { get; set; }

        [ObservableProperty]
		ObservableCollection<BUOverStockOrderCheckoffWithDescription> orderGridData;

        private string GetStockCheckoffsQuery = @"
            SELECT *
            FROM StockOrderCheckoffs
            WHERE
                Zone = 'BUOVER' OR Zone LIKE 'BU%MDL'
                OR (Linecode = '424' AND (PartNumber = '55-126AIR' AND Quantity >= 96 OR (PartNumber = '15-204' AND Quantity >= 208)))
                OR (Linecode = '444' AND (PartNumber = '628N' AND Quantity >= 56))
            ORDER BY PickConfirmed, Zone, StoreId, LineCode, PartNumber
        ";

        /// <summary>
        /// The LEFT JOIN keeps checkoffs that have no matching daily order, and Description is null
        /// for them. Sorting by PickConfirmed ascending lists unconfirmed rows (false) ahead of
        /// confirmed ones.
        /// </summary>
        private string GetStockViewQuery = @"
            SELECT 
                s.Id,
                s.SyncId,
                s.PoNumber,
                s.StoreId,
                s.SequenceId,
                s.Quantity,
                s.Linecode,
                s.PartNumber,
                s.Zone,
                d.Description,
                s.PickConfirmed
            FROM BUOverStockOrderCheckoffs s
            LEFT JOIN DailyStockOrders d ON d.PoNumber = s.PoNumber AND d.SequenceId = s.SequenceId
            ORDER BY s.PickConfirmed, s.Zone, s.StoreId, s.LineCode, s.PartNumber
        ";

        public BUOverStockOrderViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Returns control to the caller before the database queries start.
            await Task.Yield();
            await GetOrdersAsync();
        }

        private async Task GetOrdersAsync()
        {
            // The full entity rows are kept so HandleTap can update the real record, because the
            // grid items are only a read projection.
            Checkoffs = await _dataService.GetLocalTableAsync<BUOverStockOrderCheckoff>(null);
            var grid = await _dataService.RunLocalQueryAsync<BUOverStockOrderCheckoffWithDescription>(GetStockViewQuery, null);
            // Replacing the collection, rather than editing it, raises a change notification
            // through the generated OrderGridData property.
            OrderGridData = new ObservableCollection<BUOverStockOrderCheckoffWithDescription>(grid);
            return;
        }

        public async void HandleTap(BUOverStockOrderCheckoffWithDescription stock)
        {
            // A row is matched on PO number, store and sequence together; if several rows match,
            // only the first is changed.
            var buover = Checkoffs.FirstOrDefault(b => b.PoNumber == stock.PoNumber && b.StoreId == stock.StoreId && b.SequenceId == stock.SequenceId);
            if (buover != null)
            {
                await _dataService.GetLocalTableAsync<BUOverStockOrderCheckoff>(null);
                if (buover == null) { return; }

                // Toggles the state: for example, false becomes true and PickedBy is set to the
                // current user, while true becomes false and PickedBy is cleared to null.
                var value = !buover.PickConfirmed;
                buover.PickConfirmed = value;
                buover.PickedBy = value ? User : null;
                buover.IsDirty = true;

                await _dataService.UpdateLocalAsync(buover, true);
                // Reloading re-sorts the grid, so the tapped row moves between the unconfirmed and
                // confirmed groups.
                await GetOrdersAsync();
                _syncService.PushPendingChanges("");
                return;
            }
        }
    }
}
