/*
 * Backs a tire delivery screen. It loads customers and deliveries from the local data service and
 * store ids from a SQL query, then lists the deliveries for the selected run. The user can add,
 * edit or delete deliveries through a popup and a context menu. A signature drawn into Lines is
 * saved as a PNG through Android's MediaStore, and the matching delivery is marked signed and
 * completed. AllDeliveries, AllCustomers and contextDelivery are shared by the commands, and
 * InitializeAsync must finish before a region is picked so the lookup lists are filled.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Data.Helpers;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Graphics;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using SQLite;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using File = System.IO.File;


namespace PortalApp.ViewModels;

public partial class TireDeliveryViewModel : ObservableObject, IViewModel
{
    /// <summary>
    /// Used only to push records flagged IsDirty after an add, edit or signature.
    /// </summary>
    readonly IDataSyncService _syncService;
    readonly IDataService _dataService;

    [ObservableProperty] string customerName;
    [ObservableProperty] string customerEmail;
    [ObservableProperty] string customerAddress;
    [ObservableProperty] string invoiceNumber;
    [ObservableProperty] DateTime timeIn;

    [ObservableProperty] string selectedRegion;
    [ObservableProperty] string receiverName;
    [ObservableProperty] bool formVisible;
    [ObservableProperty] bool addPopupOpen;
    [ObservableProperty] ObservableCollection<ComboboxItem> invoiceList = new();
    [ObservableProperty] int tireQty = 1;
    [ObservableProperty] ComboboxItem selectedAddCustomer;
    [ObservableProperty] List<ComboboxItem> customerList = new();

    // Signature Components
    [ObservableProperty] bool isSigning;
    /// <summary>
    /// Strokes from the drawing surface; SaveSignature renders them to an image, and they are
    /// cleared after every save attempt and by Clear.
    /// </summary>
    [ObservableProperty] ObservableCollection<IDrawingLine> lines = new();

    /// <summary>
    /// Replaced as a whole by FillRunDeliveryGrid rather than edited in place, so the bound grid
    /// gets one change notification.
    /// </summary>
    [ObservableProperty] ObservableCollection<TireDelivery> runDeliveries = new();
    [ObservableProperty] string receiverInitials = "";

    [ObservableProperty] bool contextMenuShowing;

    /// <summary>
    /// Read from preferences on each access, or an empty string if unset, and stored as Driver on
    /// new deliveries.
    /// </summary>
    public string User => Preferences.Get("User", string.Empty);

    public string Today => DateTime.Today.ToString("MMM dd, yyyy");

    #region Combobox Datasources

    Dictionary<string, List<TireCustomer>> CustomerDictionary { get; set; }

    List<TireDelivery> AllDeliveries { get; set; } = new();
    List<TireCustomer> AllCustomers { get; set; } = new();
    List<string> CaltelioStoreNumbers { get; set; } = new();

    /// <summary>
    /// Fixed run names, matched by exact string against TireCustomer.RunName and TireDelivery.Run.
    /// </summary>
    public List<string> RegionList { get; } = new()
    {
        "Valley East",
        "Valley West",
        "Lanark AM",
        "Lanark PM",
        "Ottawa East AM",
        "Ottawa East PM",
    };

    #endregion

    public TireDeliveryViewModel(IDataService dataService, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
    }

    /// <summary>
    /// Rebuilds CustomerList with store ids first, then the customers whose RunName equals the new
    /// run; a store's Value is its id and a customer's is its TireAccount. With 2 stores and 3
    /// matching customers the list has 5 items. A null or empty region returns early and leaves the
    /// form as it was.
    /// </summary>
    async partial void OnSelectedRegionChanged(string oldValue, string newValue)
    {
        if (string.IsNullOrEmpty(newValue)) return;

        var runCustomers = AllCustomers
            .Where(c => c.RunName == newValue)
            .Select(c => new ComboboxItem { DisplayText = c.Name, Value = c.TireAccount });

        var stores = CaltelioStoreNumbers
            .Select(x => new ComboboxItem { DisplayText = x, Value = x });

        CustomerList = new List<ComboboxItem>(stores.Concat(runCustomers).ToList());
        FillRunDeliveryGrid();
        FormVisible = true;
    }

    partial void OnReceiverNameChanged(string oldValue, string newValue)
    {
        if (string.IsNullOrEmpty(newValue)) return;

        // RemoveEmptyEntries keeps repeated spaces from producing an empty part, which would make
        // x[0] throw; "ann  marie lee" gives "AML".
        ReceiverInitials = string.Concat(newValue
            .Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(x => char.ToUpper(x[0])));
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        // Customers are loaded before deliveries, and the region handler later reads both
        // AllCustomers and the store ids filled here.
        RemoveOldSignatureFolders();
        await GetCustomers();
        await GetDeliveries();
        await Task.Yield();
    }

    [RelayCommand]
    void Clear()
    {
        // Lines is bound to the UI, so it is cleared on the main thread.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                Lines.Clear();
            }
            catch (Exception)
            {
                throw;
            }
        });
    }

    [RelayCommand]
    void OpenAddCustomer()
    {
        // A null contextDelivery makes AcceptDelivery insert a new record instead of editing.
        contextDelivery = null;
        AddPopupOpen = true;
    }

    [RelayCommand]
    async Task AcceptDelivery()
    {
        // SelectedAddCustomer must be set before accepting; otherwise nothing is saved.
        if (SelectedAddCustomer is null) return;
        string acc = SelectedAddCustomer.Value.ToString();
        string name = SelectedAddCustomer.DisplayText;
        string region = SelectedRegion;
        string driver = User;
        string invoice = InvoiceNumber;
        int qty = TireQty;
        string receiver = ReceiverName;

        // Edit mode overwrites only customer, name, quantity and receiver; run, invoice, driver
        // and dates keep their stored values.
        if (contextDelivery is not null)
        {
            contextDelivery.Customer = acc;
            contextDelivery.CustomerName = name;
            contextDelivery.Qty = qty;
            contextDelivery.Receiver = receiver;
            contextDelivery.IsDirty = true;

            await _dataService.UpdateLocalAsync(contextDelivery, true);
            contextDelivery = null;
        }
        else
        {
            var deliveries = new TireDelivery
            {
                Customer = acc,
                CustomerName = name,
                Run = region,
                Driver = User,
                Invoice = invoice,
                Qty = qty,
                Receiver = ReceiverName,
                DateDelivered = DateTime.Today,
                TimeIn = DateTime.Now.TimeOfDay,
                IsSigned = false,
                CustomerEmail = CustomerEmail,
                Completed = false,


            };

            // Id takes the GUID held in SyncId so both identify the same record; Guid.Parse throws
            // FormatException if SyncId isn't a GUID string.
            deliveries.Id = Guid.Parse(deliveries.SyncId);
            deliveries.IsDirty = true;

            await _dataService.InsertLocalAsync(deliveries);
        }


        // CancelAdd closes the popup and resets the form; reloading and refiltering then show the
        // change in the grid.
        CancelAdd();
        await GetDeliveries();
        FillRunDeliveryGrid();

        _syncService.PushPendingChanges("");
    }

    [RelayCommand]
    void CancelAdd()
    {
        AddPopupOpen = false;
        ClearForm();
    }

    [RelayCommand]
    async Task SaveSignature()
    {
        bool saved = false;
        try
        {
            // Renders the strokes to a 500 by 100 image on a grey background.
            Stream stream = await DrawingView.GetImageStream(Lines, new Size(500, 100), Colors.Grey);

            // Copy to a stream that you can use (e.g. MemoryStream)
            using var ms = new MemoryStream();
            await stream.CopyToAsync(ms);

            var bytes = ms.ToArray(); // Get the byte[]

            // The invoice number names the file; SaveImageAsync puts it in that day's signature
            // folder.
            var fileName = $"{InvoiceNumber}.png";
            var savedFilePath = await SaveImageAsync(bytes, fileName);
            saved = true;
            
        }
        catch (Exception) 
        {
            // Any failure while rendering or saving lands here, and saved stays false.
            await Application.Current.Windows[0].Page.DisplayAlert("Signature", "The signature could not be saved.", "OK");
        }
        finally
        {
            // Runs whether saving worked or not. The delivery is updated only when saved is true
            // and an invoice matches, and with duplicate invoices only the first match is updated.
            // The signing state is reset either way.
            var match = AllDeliveries.FirstOrDefault(d => d.Invoice == InvoiceNumber);

            if (match != null && saved)
            {
                match.TimeReceived = DateTime.Now.TimeOfDay;
                match.IsSigned = true;
                match.Completed = true;
                match.IsDirty = true;

                await _dataService.UpdateLocalAsync(match, true);
            }

            InvoiceNumber = null;
            IsSigning = false;
            Lines.Clear();

            await GetDeliveries();
            FillRunDeliveryGrid();

            _syncService.PushPendingChanges("");
        }
    }

    [RelayCommand]
    async Task HandleRowTap(TireDelivery delivery)
    {
        // Signed rows do nothing on tap. InvoiceNumber is set before the prompt, so it stays set
        // if the user cancels.
        if (!delivery.IsSigned)
        {
            InvoiceNumber = delivery.Invoice;
            bool accepted = await Application.Current.Windows[0].Page.DisplayAlert("Sign for delivery", $"Please click ready to begin signing for {InvoiceNumber}.", "Ready", "Cancel");
            if (accepted)
            {
                IsSigning = true;
            }
        }
    }

    /// <summary>
    /// Row picked by long press. While it is non-null AcceptDelivery edits it; OpenAddCustomer and
    /// a finished edit set it back to null.
    /// </summary>
    TireDelivery contextDelivery { get; set; }

    [RelayCommand]
    async Task HandleLongPress(TireDelivery delivery)
    {
        contextDelivery = delivery;
        ContextMenuShowing = true;
    }

    [RelayCommand]
    void EditItem()
    {
        if (contextDelivery is null) return;

        // First throws InvalidOperationException if no item with that display text is in the
        // current CustomerList.
        SelectedAddCustomer = CustomerList.First(c => c.DisplayText == contextDelivery.CustomerName);
        InvoiceNumber = contextDelivery.Invoice;
        TireQty = contextDelivery.Qty;
        ReceiverName = contextDelivery.Receiver;

        ContextMenuShowing = false;
        AddPopupOpen = true;
    }

    [RelayCommand]
    async Task DeleteItem()
    {
        if (contextDelivery is null) return;

        ContextMenuShowing = false;
        bool accepted = await Application.Current.Windows[0].Page.DisplayAlert("Confirm Deletion", $"Delete Delivery with Invoice # {contextDelivery.Invoice}?", "Confirm", "Cancel");
        if (accepted)
        {
            // Removed from local storage only, then the list is reloaded and refiltered.
            await _dataService.RemoveLocalAsync(contextDelivery);
            await GetDeliveries();
            FillRunDeliveryGrid();
        }

    }

    void FillRunDeliveryGrid()
    {
        // Exact match on run name; with no region selected it picks deliveries whose Run is null.
        var deliveryList = AllDeliveries.Where(d => d.Run == SelectedRegion).ToList();

        RunDeliveries = new ObservableCollection<TireDelivery>(deliveryList);
    }

    void ClearForm()
    {
        // Queued on the main thread and not awaited, so the fields clear shortly after the caller
        // moves on.
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            SelectedAddCustomer = null;
            CustomerName = null;
            InvoiceNumber = null;
            TimeIn = new();
            TireQty = 1;
            ReceiverName = null;
            ReceiverInitials = null;
        });
    }

    async Task GetCustomers()
    {
        // get customers
        AllCustomers = await _dataService.GetLocalTableAsync<TireCustomer>(null);
        // Store ids come from a separate SQL query rather than the local tables, ordered by
        // storeId.
        DataTable dt = await Services.SqlDataProvider
            .GetDataTableFromQueryStringAsync("USE Portal; SELECT storeId FROM StoreInfo ORDER BY storeId", "Payroll");

        // Field<string> yields null for a DBNull storeId.
        CaltelioStoreNumbers = dt.AsEnumerable()
                 .Select(row => row.Field<string>("storeId"))
                 .ToList();
    }

    async Task GetDeliveries()
    {
        // Loads the whole table; filtering by run happens in FillRunDeliveryGrid.
        AllDeliveries = await _dataService.GetLocalTableAsync<TireDelivery>(null);
    }

    // Saves the image to public folder so it can be viewed.
    public static async Task<string> SaveImageAsync(byte[] bytes, string fileName)
    {
        var context = Android.App.Application.Context;
        var resolver = context.ContentResolver;

        // One folder per day in yyyy-MM-dd form; RemoveOldSignatureFolders parses this part back
        // to find expired folders.
        var folderName = $"Signatures-{DateTime.Now:yyyy-MM-dd}";

        var values = new Android.Content.ContentValues();
        values.Put("_display_name", fileName);
        values.Put("mime_type", "image/png");
        // relative_path makes MediaStore place the file under Pictures in the dated folder.
        values.Put("relative_path", $"Pictures/{folderName}");

        var uri = resolver.Insert(Android.Provider.MediaStore.Images.Media.ExternalContentUri, values);
        // A null URI means MediaStore didn't create the entry; the exception reaches
        // SaveSignature's catch.
        if (uri == null)
            throw new Exception("Failed to create image.");

        using var stream = resolver.OpenOutputStream(uri);
        await stream.WriteAsync(bytes, 0, bytes.Length);
        // Writes the whole PNG and flushes it before the stream is disposed.
        await stream.FlushAsync(); // <-- Critical!

        return uri.ToString(); // Can be used to open/view file later
    }

    //Removes old signatures from public folder so that unused files don't show up.
    public void RemoveOldSignatureFolders(int daysToKeep = 3)
    {
        var resolver = Android.App.Application.Context.ContentResolver;

        // Folders dated strictly before the cutoff are deleted. With the default of 3, on the 10th
        // of a month the cutoff is the 7th, so the 6th goes and the 7th through the 10th stay.
        var cutoffDate = DateTime.Now.Date.AddDays(-daysToKeep);

        var projection = new[]
        {
        "_id",
        "relative_path"
    };

        var selection = "relative_path LIKE ?";
        // % matches any date suffix, and the trailing slash matches how relative_path is stored.
        var selectionArgs = new[] { $"Pictures/Signatures-%/" };

        using var cursor = resolver.Query(
            Android.Provider.MediaStore.Images.Media.ExternalContentUri,
            projection,
            selection,
            selectionArgs,
            null
        );

        // A null cursor means the query returned nothing to walk, so the method returns without
        // deleting anything.
        if (cursor == null)
            return;

        var idIndex = cursor.GetColumnIndexOrThrow("_id");
        var pathIndex = cursor.GetColumnIndexOrThrow("relative_path");

        while (cursor.MoveToNext())
        {
            var id = cursor.GetLong(idIndex);
            var path = cursor.GetString(pathIndex); // e.g. "Pictures/Signatures-2025-04-30/"

            var prefix = "Pictures/Signatures-";
            if (path.StartsWith(prefix))
            {
                var folderDateString = path.Substring(prefix.Length).TrimEnd('/'); // "2025-04-30"

                // Paths whose suffix doesn't parse as yyyy-MM-dd are skipped and never deleted.
                if (DateTime.TryParseExact(folderDateString, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var folderDate))
                {
                    if (folderDate < cutoffDate)
                    {
                        // Expired folder — delete all files inside
                        var imageUri = Android.Content.ContentUris.WithAppendedId(
                            Android.Provider.MediaStore.Images.Media.ExternalContentUri,
                            id
                        );
                        // Each cursor row is one image, deleted by its own content URI built from
                        // its id.
                        resolver.Delete(imageUri, null, null);
                    }
                }
            }
        }
    }
}
