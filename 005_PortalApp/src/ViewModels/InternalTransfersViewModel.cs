/*
 * Drives a form that records internal transfers between locations. InitializeAsync fills the From
 * and To pick lists from local tables, plus store ids queried with the "Payroll" connection.
 * ScannerTextboxUnfocused looks up a numeric invoice in the yearly order-header tables and
 * preselects its source and destination. AddTransfer checks the form, stores a dirty
 * InternalTransfer locally, pushes pending changes, then resets the form and raises
 * SubmissionComplete.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace PortalApp.ViewModels;

public partial class InternalTransfersViewModel : ObservableObject, IViewModel
{
    private readonly IDataSyncService _syncService;
    private readonly IDataService _dataService;

    [ObservableProperty] private string scannedText;
    [ObservableProperty] private List<string> transferFrom;
    [ObservableProperty] private string selectedFrom;
    [ObservableProperty] private List<string> transferTo;
    [ObservableProperty] private string selectedTo;
    [ObservableProperty] private string selectedDescription;
    public List<string> Descriptions { get; } = new List<string>
    {
        "Box", "Buckhorn", "Loose", "Pallet", "Skid", "Tires", "Tote", "Other"
    };
    [ObservableProperty] private int transferQuantity = 1;
    /// <summary>
    /// Read from preferences on every access; an unset user gives an empty string, which becomes
    /// ReceivedBy.
    /// </summary>
    private string User => Preferences.Get("User", string.Empty);
    private List<string> extraFrom = new List<string>
    {
        "Altrom", "Dayton", "ESPENN", "Ford", "HINO", "Honda", "Hyundai", "Kia",
        "Mitsubishi", "NAPA", "Nissan", "Seaway Gm", "Toyota", "Vast", "VW", "000"
    };
    private List<string> extraTo = new List<string>
    {
        "Dayton", "KEY", "TWD", "UNI", "Vast", "990"
    };

    public InternalTransfersViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }
    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Yields before loading, so the caller gets control back before the selector queries run.
        await Task.Yield();
        await BindSelectors();
    }
    [RelayCommand]
    private async Task AddTransfer()
    {
        // Any blank field or a quantity below 1 drops the submission silently, with no message to
        // the user.
        if (string.IsNullOrEmpty(ScannedText) ||
            string.IsNullOrEmpty(SelectedFrom) ||
            string.IsNullOrEmpty(SelectedTo) ||
            string.IsNullOrEmpty(SelectedDescription) ||
            TransferQuantity < 1)
            return;

        // The type is "Tires" only when the source is "085", otherwise "Parts". IsDirty marks the
        // row as pending for the sync push that follows.
        var transfer = new InternalTransfer
        {
            TransferType = SelectedFrom == "085" ? "Tires" : "Parts",
            TransferFrom = SelectedFrom,
            TransferTo = SelectedTo,
            InvoiceNumber = ScannedText,
            Description = SelectedDescription,
            Quantity = TransferQuantity,
            DateCreated = DateTime.Now,
            ReceivedBy = User,
            Completed = false,
            IsDirty = true
        };

        await _dataService.InsertLocalAsync(transfer);
        // Runs only after the local insert has finished; it is called with an empty string
        // argument.
        await _syncService.PushPendingChanges("");

        ClearForm();
        SubmissionComplete?.Invoke(this, EventArgs.Empty);
    }
    private async Task BindSelectors()
    {
        var Froms = await _dataService.GetLocalTableAsync<WhsTransferFrom>(null);
        var Tos = await _dataService.GetLocalTableAsync<WhsTransferTo>(null);

        // The same store ids are appended to both lists and duplicates are not removed, so a store
        // that is also in a local table shows twice.
        List<string> strList = (await SqlDataProvider.GetDataTableFromQueryStringAsync("USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId", "Payroll") ).AsEnumerable().Select(row => row.Field<string>("storeId")).ToList();

        TransferFrom = Froms
            .Select(f => f.TransferFrom)
            .Concat(strList)
            .ToList();

        TransferTo = Tos
            .Select(t => t.TransferTo)
            .Concat(strList)
            .ToList();
    }
    private void ClearForm()
    {
        ScannedText = string.Empty;
        // Null clears the pickers rather than selecting an empty entry.
        SelectedFrom = null;
        SelectedTo = null;
        SelectedDescription = null;
        TransferQuantity = 1;
    }

    /// <summary>
    /// Raised only after a transfer has been saved and the form cleared.
    /// </summary>
    public event EventHandler SubmissionComplete;
    public async Task ScannerTextboxUnfocused()
    {
        string invNum = ScannedText;
        int result;
        // Text that is not numeric skips the lookup; the parsed number is unused, and the query
        // gets the original string.
        if (!int.TryParse(invNum, out result))
            return;
        // Queued on the UI thread so the selections and alert update there; this method returns
        // before the lookup finishes.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Table names come from two-digit years, e.g. in 2025 OHFILE25 and OHFILE24. UNION
            // drops identical pairs, and TOP(1) has no ORDER BY, so if both years hold different
            // rows either may be chosen.
            string Q = $@"
                    USE ZData;
                    WITH transferData AS (
                        SELECT [OH-Store] AS TransferFrom, [OH-FLAG5] AS TransferTo
                        FROM OHFILE{DateTime.Today.ToString("yy")}
                        WHERE [OH-INV-NO] = @invNum
                    
                        UNION

                        SELECT [OH-Store] AS TransferFrom, [OH-FLAG5] AS TransferTo
                        FROM OHFILE{DateTime.Today.AddYears(-1).ToString("yy")}
                        WHERE [OH-INV-NO] = @invNum
                    )
                    SELECT TOP(1) * FROM transferData
                ";
            var param = new SqlParameter[]
            {
                new SqlParameter("@invNum", ScannedText)
            };
            var dt = await SqlDataProvider.GetDataTableFromQueryStringAsync(Q, "Payroll", param);
            if (dt.Rows.Count > 0)
            {
                // Extract the source and destination from the first row
                var From = dt.Rows[0].ItemArray[0].ToString();
                var To = dt.Rows[0].ItemArray[1].ToString();
                // "NAT" destinations are shown as store "085".
                if (To == "NAT")
                    To = "085";

                // Auto set transfer from
                SelectedFrom = From;

                // Auto set transfer to when present
                if (To != "")
                    SelectedTo = To;
            }
            else
            {
                // Shown when neither year's table has the invoice; the current selections stay
                // unchanged.
                await Application.Current.MainPage.DisplayAlert(
                    "Warning",
                    "Invoice could not be found",
                    "Confirm");
            }

        });
    }
}
