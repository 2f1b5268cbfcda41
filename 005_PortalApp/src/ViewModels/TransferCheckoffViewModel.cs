/*
 * Lists parts-type internal transfers from the local store. The user can toggle a transfer's
 * completion, edit it in a popup, or delete it. InitializeAsync fills the store pickers and then
 * loads the list. Toggles and edits are saved with UpdateLocalAsync, then PushPendingChanges runs
 * and the list is reloaded from the local table. SelectedTransfer is shared state that
 * ShowContextMenu sets and EditTransfer, AcceptEdit and DeleteTransfer read, so those commands
 * depend on a menu selection having been made first.
 */
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels
{
    public partial class TransferCheckoffViewModel : ObservableObject, IViewModel
    {
        readonly IDataService _dataService;
        readonly IDataSyncService _syncService;

        [ObservableProperty]
        private ObservableCollection<InternalTransfer> transfers;

        [ObservableProperty]
        private bool contextMenuShowing = false;

        [ObservableProperty]
        private string editInvoice = null!;

        [ObservableProperty]
        private bool editPopupShowing = false;


        [ObservableProperty]
        private List<string> transferFromStores = null!;

        [ObservableProperty]
        private string selectedFrom = null!;


        [ObservableProperty]
        private List<string> transferToStores = null!;

        [ObservableProperty]
        private string selectedTo = null!;


        [ObservableProperty]
        private string selectedDescription = null!;

        public List<string> DescriptionList { get; } = new List<string> { "Box", "Buckhorn", "Loose", "Pallet", "Skid", "Tires", "Tote", "Other" };


        [ObservableProperty]
        private int transferQuantity = 1;


        public TransferCheckoffViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        /// <summary>
        /// Holds the whole local table from the last load; Transfers is the filtered and sorted
        /// view bound to the list.
        /// </summary>
        private List<InternalTransfer> AllTransfers { get; set; } 
        /// <summary>
        /// Read on each access; it is an empty string when no user preference is stored, and it
        /// becomes CompletedBy when a row is marked complete.
        /// </summary>
        private string User => Preferences.Get("User", string.Empty);

        private InternalTransfer SelectedTransfer { get; set; }


        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Yields first, so the caller resumes before the picker and list loads run.
            await Task.Yield();
            await BindSelectors();
            await GetTransferCheckoffs();
        }

        [RelayCommand]
        private async Task ShowContextMenu(InternalTransfer transfer)
        {
            // A transfer with Id 0 opens no menu; the list is reloaded instead.
            if (transfer.Id == 0) await GetTransferCheckoffs();
            else
            {
                SelectedTransfer = transfer;
                ContextMenuShowing = true;
                // Raised again explicitly because the generated setter only notifies when the
                // value changes, so a menu that is already shown would get no event.
                OnPropertyChanged(nameof(ContextMenuShowing));
            }
        }

        [RelayCommand]
        private void EditTransfer()
        {
            ContextMenuShowing = false;
            // Copies the selected row into the form properties, so the popup edits copies and the
            // row itself is unchanged until AcceptEdit.
            EditInvoice = SelectedTransfer.InvoiceNumber;
            SelectedFrom = SelectedTransfer.TransferFrom;
            SelectedTo = SelectedTransfer.TransferTo;
            SelectedDescription = SelectedTransfer.Description;
            TransferQuantity = SelectedTransfer.Quantity;
            EditPopupShowing = true;
        }

        [RelayCommand]
        private async Task AcceptEdit()
        {
            // Writes the form values back onto the selected object before saving it, which needs
            // SelectedTransfer to have been set by the context menu.
            SelectedTransfer.InvoiceNumber = EditInvoice;
            SelectedTransfer.TransferFrom = SelectedFrom;
            SelectedTransfer.TransferTo = SelectedTo;
            SelectedTransfer.Description = SelectedDescription;
            SelectedTransfer.Quantity = TransferQuantity;


            await _dataService.UpdateLocalAsync(SelectedTransfer, true);

            _syncService.PushPendingChanges("");

            // ClearForm nulls SelectedTransfer, so a new menu selection is required before the
            // next edit or delete.
            ClearForm();
            EditPopupShowing = false;
            await GetTransferCheckoffs();
        }

        [RelayCommand]
        private async Task CancelEdit()
        {
            ClearForm();
            EditPopupShowing = false;
        }


        [RelayCommand]
        private async Task DeleteTransfer()
        {
            ContextMenuShowing = false;

            if (SelectedTransfer.Id == 0)
            {
                await GetTransferCheckoffs();
                return;
            }

            // Only on confirmation is the row deleted on the server and then removed locally; the
            // push and reload below run either way.
            if (await Application.Current.MainPage.DisplayAlert("Confirm Deletion", "Are you sure you want to delete this transfer?", "Okay", "Cancel"))
            {
                // Wraps the single row in a list so ToDataTable can build the table passed as the
                // structured dbo.internalTransfer_Tvp parameter.
                List<InternalTransfer> rows = new List<InternalTransfer> { SelectedTransfer };
                // The server receives the device name as @userId, not the User preference.
                string user = DeviceManager.DeviceName;

                SqlParameter[] @params =
                {
                    new SqlParameter("@transfers", rows.ToDataTable<InternalTransfer>()) { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.internalTransfer_Tvp" },
                    new SqlParameter("@userId", user)
                };

                await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteInternalTransfer", @params);

                await _dataService.RemoveLocalAsync(SelectedTransfer);
            }

            _syncService.PushPendingChanges("");

            await GetTransferCheckoffs();
        }





        private async Task BindSelectors()
        {
            // Populate TransferFromStores
            var Froms = await _dataService.GetLocalTableAsync<WhsTransferFrom>(null);
            var Tos = await _dataService.GetLocalTableAsync<WhsTransferTo>(null);


            // Store ids come from the StoreInfo table through the connection named "Payroll",
            // sorted by storeId.
            var storesList = (await SqlDataProvider.GetDataTableFromQueryStringAsync("USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId", "Payroll"))
            .AsEnumerable()
            .Select(row => row.Field<string>("storeId")).ToList();



            // Each picker lists its local WhsTransferFrom or WhsTransferTo entries first, followed
            // by every store id; duplicates are kept.
            TransferFromStores = Froms
                .Select(f => f.TransferFrom)
                .Concat(storesList)
                .ToList();

            // Populate TransferToStores
            TransferToStores = Tos
                .Select(t => t.TransferTo)
                .Concat(storesList)
                .ToList();
        }



        // Methods
        private async Task GetTransferCheckoffs()
        {
            AllTransfers = await _dataService.GetLocalTableAsync<InternalTransfer>(null);

            // Keeps only rows with TransferType "Parts". Ordering on the bool puts incomplete
            // (false) rows before completed ones. Each load replaces the collection instance.
            Transfers = new ObservableCollection<InternalTransfer>(
                AllTransfers
                    .Where(t => t.TransferType == "Parts")
                    .OrderBy(t => t.Completed)
                    .ToList());
        }


        private void ClearForm()
        {
            SelectedTransfer = null;
            EditInvoice = string.Empty;
            SelectedFrom = null!;
            SelectedTo = null!;
            SelectedDescription = string.Empty;
            // Resets the quantity to 0, not to the field's starting value of 1.
            TransferQuantity = 0;
        }


        public async void HandleRowTap(InternalTransfer transfer)
        {
            // Flips completion. Going from false to true stamps the current User and DateTime.Now,
            // and going back to false clears both, so completed rows move to the end after the
            // reload.
            transfer.Completed = !transfer.Completed;
            transfer.CompletedBy = transfer.Completed ? User : null;
            transfer.DateCompleted = transfer.Completed ? DateTime.Now : null;
            transfer.IsDirty = true;

            await _dataService.UpdateLocalAsync(transfer, true);

            _syncService.PushPendingChanges("");

            await GetTransferCheckoffs();
            OnPropertyChanged(nameof(Transfers));
        }

    }
}
