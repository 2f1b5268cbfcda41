/*
 * Lets a user request overstock of a part for a store. InitializeAsync clears the form and fills
 * the store and line-code pickers from local tables. SubmitRequest checks this device's saved
 * requests for a repeat and asks for confirmation if it finds one. It then sends a single
 * OverstockRequest to a stored procedure and saves the first returned row locally before asking
 * the sync service to push pending changes. ClearForm resets every selection and raises ResetForm,
 * so the view can reset its own controls.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Helpers;
using PortalApp.Extensions;
using System.Linq;
using System;
using System.Threading.Tasks;
using PortalApp.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace PortalApp.ViewModels
{
    public partial class RequestOverstockViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly ISocketService _socketService;
        private readonly IDataSyncService _syncService;
        [ObservableProperty]
        private ObservableCollection<ComboboxItem> storeList;
        [ObservableProperty]
        private ComboboxItem selectedStore;
        [ObservableProperty]
        private ObservableCollection<ComboboxItem> linecodeList;
        [ObservableProperty]
        private ComboboxItem selectedLine;
        [ObservableProperty]
        private ObservableCollection<ComboboxItem> partList;
        [ObservableProperty]
        private bool partSelectorEnabled;
        [ObservableProperty]
        private string selectedPart;
        [ObservableProperty]
        private int requestQuantity;
        /// <summary>
        /// Raised at the end of every ClearForm, after the bound properties are reset.
        /// </summary>
        public event EventHandler ResetForm;

        /// <summary>
        /// Read from Preferences on each access and empty when no "User" key is saved; it is used
        /// both to match earlier requests and as the new request's Employee.
        /// </summary>
        private string User => Preferences.Get("User", string.Empty);
        /// <summary>
        /// A user in this list gets Priority set to true on every request they submit.
        /// </summary>
        private List<string> ExpressUsers = new List<string> { "USRAAA001", "USRBBB001", "USRCCC001" };

        string partQuery = @"
            USE ZData;
            SELECT DISTINCT iv.[IV-PART] AS PartCode
            FROM IVFILE iv
            JOIN ILFILE il ON il.[IL-SEQUENCE] = iv.[IV-SEQUENCE]
            WHERE iv.[IV-LINE] = @line AND il.[IL-LOCATION] = '030' AND il.[IL-WHSE-LOC2] LIKE 'BU%'
            ORDER BY iv.[IV-PART]
        ";

        public RequestOverstockViewModel(IDataService dataService, ISocketService socketService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _socketService = socketService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Clearing first drops any selections left from an earlier visit before the pickers
            // are rebound.
            ClearForm();
            await BindSelectors();
            // Yields so the command hands control back to the caller before it completes.
            await Task.Yield();
        }

        [RelayCommand]
        private async Task SubmitRequest()
        {
            // Returns silently when a selection is missing or the quantity is negative; a quantity
            // of zero still goes through.
            if (SelectedStore == null || SelectedLine == null || SelectedPart == null || RequestQuantity < 0) { return; }
            // The repeat check looks only at requests saved on this device, matching the user, the
            // upper-cased part and the store as a request saves it (its text before the first space).
            var currentRequests = await _dataService.GetLocalTableAsync<OverstockRequest>(o =>
                o.Employee == User &&
                o.Part == SelectedPart.ToUpper() &&
                o.Store == SelectedStore.Value.ToString().Split(" ")[0]
            );
            if (currentRequests.Any())
            {
                // DisplayAlert returns true only for "Okay"; Cancel clears the form and nothing is
                // sent.
                if (!await Application.Current.MainPage.DisplayAlert("Notice", "Part has already been requested for this store, proceed anyways?", "Okay", "Cancel"))
                {
                    ClearForm();
                    return;
                }
            }
            // Store keeps the text before the first space, so "123 (456)" is saved as "123" and a
            // plain ID without a space stays whole; Quantity and RequestQuantity both start at the
            // entered amount.
            var request = new OverstockRequest()
            {
                Employee = User,
                Store = SelectedStore.Value.ToString().Split(" ")[0],
                LineCode = SelectedLine.Value.ToString(),
                Part = SelectedPart.ToUpper(),
                Quantity = RequestQuantity,
                RequestQuantity = RequestQuantity,
                SkidNumber = null,
                DateRequested = DateTime.Now,
                Priority = ExpressUsers.Contains(User),
                SyncSource = "Client"
            };
            // The request is wrapped in a one-item list and turned into a table for @overstock;
            // @userId carries the device name rather than the user.
            var parameters = new[]
            {
                new SqlParameter("@overstock", new List<OverstockRequest>() { request }.ToDataTable()),
                new SqlParameter("@userId", DeviceManager.DeviceName)
            };
            var returnStatus = await SqlDataProvider.RunUpdateProcedureAsync_Prod<OverstockRequest>("app_insertOverstockRequest", parameters);
            // An empty result counts as a failure, and the form is left filled so the user can
            // retry.
            if (!returnStatus.Any())
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Request could not be processed, please try again.", "okay");
                return;
            }
            // The row the procedure returns is stored locally instead of the request built above,
            // so the local copy holds the server's values.
            var responseRequest = returnStatus.First();
            await _dataService.InsertLocalAsync(responseRequest);
            _syncService.PushPendingChanges("");
            // The form is cleared only after a successful insert and push.
            ClearForm();
        }

        private async Task BindSelectors()
        {
            var stores = await _dataService.GetLocalTableAsync<PortalStore>();
            var napaStores = await _dataService.GetLocalTableAsync<NapaStore>();
            var lineCodes = await _dataService.GetLocalTableAsync<WarehouseLineCode>();
            // Entries from NapaStore come first as "NapaStoreId (CaltelioStoreId)", followed by
            // the plain PortalStore IDs.
            var storeItems = napaStores.Select(s => s.NapaStoreId.ToString() + " (" + s.CaltelioStoreId + ")").ToList()
                .Concat(stores.Select(n => n.StoreId).ToList())
                .ToList();
            // Empty line codes are dropped, and duplicates are removed before sorting; each code
            // serves as both display text and value.
            var linecodeItems = lineCodes
                .Where(l => !string.IsNullOrEmpty(l.LineCode))
                .Select(l => l.LineCode)
                .Distinct()
                .OrderBy(l => l)
                .Select(l => new ComboboxItem { DisplayText = l, Value = l })
                .ToList();
            // Each store string becomes both DisplayText and Value, so Value keeps any " (…)"
            // suffix that SubmitRequest strips.
            StoreList = new ObservableCollection<ComboboxItem>(storeItems.Select(s => new ComboboxItem { DisplayText = s, Value = s }).ToList());
            LinecodeList = new ObservableCollection<ComboboxItem>(linecodeItems);
        }

        private void ClearForm()
        {
            SelectedStore = null;
            SelectedLine = null;
            SelectedPart = null;
            // The part selector is switched off whenever the form resets.
            PartSelectorEnabled = false;
            RequestQuantity = 0;
            ResetForm?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Its single PartCode property matches the PartCode column alias used in partQuery.
        /// </summary>
        public class PartDto
        {
            public string PartCode { get; set; }
        }
    }
}
