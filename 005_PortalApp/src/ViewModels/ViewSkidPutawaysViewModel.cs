/*
 * Lists return-skid putaways from local storage and lets the user filter, edit or delete them.
 * GetPutaways keeps the full list of non-deleted rows in AllPutaways and shows a copy in Putaways.
 * FilterData narrows only that copy, and each save or delete reloads both. Editing takes two
 * steps: EditItem copies a skid into the form fields and keeps a reference to it, then UpdateItem
 * writes the fields back onto that same object and saves it locally. Deleting asks for
 * confirmation, calls a server procedure, then removes the row locally. The lookups need
 * AllPutaways loaded first.
 */
using System.Collections.ObjectModel;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Models;

namespace PortalApp.ViewModels;

public partial class ViewSkidPutawaysViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    /// <summary>
    /// Read once when the view model is built, so later preference changes are not seen here.
    /// </summary>
    private string User { get; } = Preferences.Get("User", string.Empty);
    /// <summary>
    /// Unfiltered source for filtering and id lookups. It stays null until GetPutaways has run.
    /// </summary>
    private List<ReturnSkidPutaway> AllPutaways { get; set; }
    [ObservableProperty] private ObservableCollection<ReturnSkidPutaway> putaways = new ObservableCollection<ReturnSkidPutaway>();
    private int EditId { get; set; }
    /// <summary>
    /// Refers to the same object held in AllPutaways, so UpdateItem changes that row in place.
    /// </summary>
    private ReturnSkidPutaway EditSkid;

    //Popups
    [ObservableProperty] private bool actionPopupIsOpen;
    [ObservableProperty] private bool editFormIsOpen;
    [ObservableProperty] private string skidLineCode;
    [ObservableProperty] private string skidNumber;
    [ObservableProperty] private bool upCheck;
    [ObservableProperty] private bool downCheck;

    public ViewSkidPutawaysViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        await Task.Yield();
        
        await GetPutaways();
    }

    [RelayCommand]
    private async Task EditItem(int id)
    {
        // A new dictionary is built per call. A duplicate ReturnId would make ToDictionary throw,
        // and an unknown id does nothing.
        if (AllPutaways.ToDictionary(p => p.ReturnId).TryGetValue(id, out var skid))
        {
            EditId = skid.ReturnId;
            EditSkid = skid;
            SkidLineCode = skid.LineCode;
            SkidNumber = skid.PalletNumber;
            // Direction is compared in upper case. Any value other than up or down leaves both
            // boxes clear, and UpdateItem then refuses to save until one is ticked.
            UpCheck = skid.Direction.ToUpper() == "UP";
            DownCheck = skid.Direction.ToUpper() == "DOWN";
            ActionPopupIsOpen = false;
            EditFormIsOpen = true;
        }
    }
    
    [RelayCommand]
    private async Task DeleteItem(int id)
    {
        // An id of 0 only reloads the list and deletes nothing.
        if (id == 0)
        {
            await GetPutaways();
            return;
        }
        
        // Closes the action popup before the confirmation dialog appears.
        ActionPopupIsOpen = false;
        
        var confirm = await Application.Current.MainPage.DisplayAlert("Confirm Deletion", "Are you sure you want to delete this item?", "Yes", "No");

        if (confirm)
        {
            if (AllPutaways.ToDictionary(p => p.ReturnId).TryGetValue(id, out var skid))
            {
                var skidList = new List<ReturnSkidPutaway> { skid };

                // The device name, not the stored user, is sent as @userId.
                var deviceName = DeviceManager.DeviceName;
                    
                // A one-row table-valued parameter. The columns from ToDataTable must match
                // dbo.returnSkidPutaway_Tvp.
                var parameters = new[]
                {
                    new SqlParameter("@skids", skidList.ToDataTable())
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "dbo.returnSkidPutaway_Tvp",
                    },
                    new SqlParameter("@userId", deviceName)
                };
                    
                await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_deleteReturnSkidPutaways", parameters);
                    
                // Runs only after the server call completes. If that call throws, the local row
                // stays.
                await _dataService.RemoveLocalAsync<ReturnSkidPutaway>(skid);
                    
                await GetPutaways();
            }
        }
    }
    
    [RelayCommand]
    private async Task UpdateItem()
    {
        // Saves nothing unless both text fields are filled and a direction is chosen, and the form
        // stays open.
        if (string.IsNullOrEmpty(SkidLineCode)
            || string.IsNullOrEmpty(SkidNumber)
            || (!UpCheck && !DownCheck))
        {
            return;
        }
        
        EditSkid.LineCode = SkidLineCode;
        EditSkid.PalletNumber = SkidNumber;
        EditSkid.Direction = UpCheck ? "UP" : "DOWN";
        EditSkid.IsDirty = true;

        await _dataService.UpdateLocalAsync<ReturnSkidPutaway>(EditSkid, true);
        await GetPutaways();

        EditFormIsOpen = false;

        // Clears the fields after the form closes. EditSkid and EditId keep the last edited row.
        ResetForm();
    }
    
    private async Task GetPutaways()
    {
        // Rows marked IsDeleted are left out of both lists.
        var allData = await _dataService.GetLocalTableAsync<ReturnSkidPutaway>(s => !s.IsDeleted);

        AllPutaways = allData;
        
        Putaways = new ObservableCollection<ReturnSkidPutaway>(AllPutaways);
    }

    public async void FilterData(string text)
    {
        // Matches the text against line code, pallet number or direction with case-sensitive
        // Contains. Empty text matches every row.
        Putaways = new ObservableCollection<ReturnSkidPutaway>(AllPutaways.Where(p => p.LineCode.Contains(text) || p.PalletNumber.Contains(text) || p.Direction.Contains(text)));
    }

    private void ResetForm()
    {
        SkidLineCode = string.Empty;
        SkidNumber = string.Empty;
        UpCheck = false;
        DownCheck = false;
    }

    partial void OnUpCheckChanged(bool oldValue, bool newValue)
    {
        // Ticking Up clears Down. The hook for Down then sees false and does nothing, so the two
        // hooks don't loop, and both boxes can still end up clear.
        if (newValue) DownCheck = false;
    }

    partial void OnDownCheckChanged(bool oldValue, bool newValue)
    {
        if (newValue) UpCheck = false;
    }
}
