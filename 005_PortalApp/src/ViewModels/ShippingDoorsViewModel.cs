/*
 * Keeps a list of shipping doors in local storage and lets the user view them sorted by id, add
 * one through a popup form, and delete one after a confirmation prompt. Each add or delete goes
 * through the data service and then reloads the whole table. The bound collection is therefore
 * always rebuilt from storage rather than edited in place. The popup's input fields are cleared
 * whenever the popup closes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PortalApp.ViewModels;
public partial class ShippingDoorsViewModel : ObservableObject, IViewModel
{
    #region PROPERTIES
    /// <summary>
    /// Holds the last table read from storage; ShippingDoors is a sorted copy built from it.
    /// </summary>
    private List<ShippingDoor> AllDoors { get; set; }
    private string User => Preferences.Get("User", string.Empty);
    /// <summary>
    /// Replaced as a whole on each reload, so the bound grid gets one property change instead of
    /// item-level updates.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ShippingDoor> shippingDoors = new();
    #endregion

    private readonly IDataService _dataService;

    [ObservableProperty] private bool newPopupOpen;
    [ObservableProperty] private string newDoorId = string.Empty;
    [ObservableProperty] private string newDoorDescription = string.Empty;

    public ShippingDoorsViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }


    #region COMMANDS
    [RelayCommand]
    public async Task InitializeAsync()
    {
        await GetShippingDoors();

        await Task.Yield();
    }

    [RelayCommand]
    private async Task OpenNewPopup()
    {
        NewPopupOpen = true;
    }

    [RelayCommand]
    private async Task AddNewDoor()
    {
        if (string.IsNullOrEmpty(NewDoorId))
            return;
        // The id must parse as an int: "12" is accepted, while "12a" returns with nothing saved
        // and the popup still open.
        if (!int.TryParse(NewDoorId, out int newDoorId))
            return;
        // A description is also required before anything is written.
        if (string.IsNullOrEmpty(NewDoorDescription))
            return;

        ShippingDoor newDoor = new ShippingDoor
        {
            DoorId = newDoorId,
            DoorDescription = NewDoorDescription,
        };

        await _dataService.InsertLocalAsync<ShippingDoor>(newDoor);
        // Reloading after the insert puts the new door in its sorted place.
        await GetShippingDoors();
        await CloseNewPopup();
    }

    [RelayCommand]
    private async Task CloseNewPopup()
    {
        NewDoorId = string.Empty;
        NewDoorDescription = string.Empty;
        NewPopupOpen = false;
    }

    [RelayCommand]
    private async Task DeleteDoor(DevExpress.Maui.DataGrid.CellData cell)
    {
        // The grid cell's row item; any item that is not a ShippingDoor is ignored.
        var item = cell.Item;

        if(item is ShippingDoor door)
        {
            bool result = await Application.Current.MainPage.DisplayAlert(
               "Confirm Deletion",
               "Are you sure you want to delete this door?",
               "Okay",
               "Cancel"
                );

            // Only the Okay button returns true; Cancel leaves storage untouched.
            if (result == true)
            {
                await _dataService.RemoveLocalAsync<ShippingDoor>(door);
                await GetShippingDoors();
            }
        }
    }

    #endregion

    #region METHODS
    private async Task GetShippingDoors()
    {
        AllDoors = await _dataService.GetLocalTableAsync<ShippingDoor>();
        // Sorted ascending by DoorId, so stored doors 7, 2 and 15 show as 2, 7, 15.
        ShippingDoors = new ObservableCollection<ShippingDoor>(AllDoors.OrderBy(d =>  d.DoorId));
    }
    #endregion

}
