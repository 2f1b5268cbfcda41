/*
 * Keeps shipping drivers in local storage and builds each new driver from an employee picked in a
 * combo box filled by a SQL query. InitializeAsync loads the employee list first and then the
 * stored drivers. Picking an employee fills the first and last name fields from its display text,
 * and the user can edit them before saving. The employee's Value becomes the driver code. Adding
 * or deleting a driver writes through the data service and then reloads the whole table, and
 * closing the popup clears every input field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PortalApp.ViewModels;
public partial class ShippingDriverViewModel : ObservableObject, IViewModel
{
    #region PROPERTIES
    private List<ShippingDriver> AllDrivers { get; set; }
    private string User => Preferences.Get("User", string.Empty);

    /// <summary>
    /// Rebuilt on each reload in the order storage returns it; unlike the doors list, it is not
    /// sorted.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ShippingDriver> shippingDrivers = new();
    /// <summary>
    /// OpenNewPopup sets this, and it always uses the same add title.
    /// </summary>
    [ObservableProperty] private string popupTitleText = "Add New Driver";
    [ObservableProperty] private bool popupOpen;
    /// <summary>
    /// Each item's DisplayText is a first and last name joined by a space, and its Value is the
    /// employee code.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ComboboxItem> employeeList = new();
    [ObservableProperty] private ComboboxItem editEmployee;
    [ObservableProperty] private string driverFirstName;
    [ObservableProperty] private string driverLastName;
    [ObservableProperty] private string driverEmail;
    #endregion

    private readonly IDataService _dataService;

    public ShippingDriverViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    #region COMMANDS
    [RelayCommand]
    public async Task InitializeAsync()
    {
        await BindEmployeeSelector();
        await GetDrivers();

        await Task.Yield();
    }
    [RelayCommand]
    private async Task OpenNewPopup()
    {
        PopupTitleText = "Add New Driver";
        PopupOpen = true;
    }

    [RelayCommand]
    private async Task AddNewDriver()
    {
        // The employee selection is the only input required here, because without it there is no
        // driver code.
        if (EditEmployee is null)
        {
            return;
        }

        ShippingDriver newDriver = new ShippingDriver
        {
            DriverCode = EditEmployee.Value.ToString(),
            DriverFirstName = DriverFirstName,
            DriverLastName = DriverLastName,
            DriverEmail = DriverEmail,
        };

        await _dataService.InsertLocalAsync<ShippingDriver>(newDriver);
        await GetDrivers();
        await CloseNewPopup();
    }

    [RelayCommand]
    private async Task CloseNewPopup()
    {
        // Setting this to null runs OnEditEmployeeChanged, which skips null, so the name fields
        // are cleared only by the lines below.
        EditEmployee = null;
        DriverFirstName = string.Empty;
        DriverLastName = string.Empty;
        DriverEmail = string.Empty;
        PopupOpen = false;
    }

    [RelayCommand]
    private async Task DeleteDriver(DevExpress.Maui.DataGrid.CellData cell)
    {
        var item = cell.Item;

        if(item is ShippingDriver driver)
        {
            bool result = await Application.Current.MainPage.DisplayAlert(
               "Confirm Deletion",
               "Are you sure you want to delete this driver?",
               "Okay",
               "Cancel"
                );

            // Only Okay deletes the driver and reloads the list.
            if (result == true)
            {
                await _dataService.RemoveLocalAsync<ShippingDriver>(driver);
                await GetDrivers();
            }
        }
    }

    #endregion

    #region METHODS
    private async Task BindEmployeeSelector()
    {
        // Builds DisplayText by joining first and last name with one space, which
        // OnEditEmployeeChanged later splits apart.
        string query = @"USE Punchclock; SELECT FIRSTNAME + ' ' + LASTNAME AS DisplayText, EMPLOYEE AS Value FROM EMPLOYEES WHERE STOREGROUP = 'WHS5T';";

        List<ComboboxItem> result = await SqlDataProvider.GetListFromQueryStringAsync<ComboboxItem>(query, "Payroll");
        EmployeeList = new ObservableCollection<ComboboxItem>(result);
    }
    private async Task GetDrivers()
    {
        AllDrivers = await _dataService.GetLocalTableAsync<ShippingDriver>();
        ShippingDrivers = new ObservableCollection<ShippingDriver>(AllDrivers);
    }

    /// <summary>
    /// Generated hook that runs when EditEmployee changes; it takes the first two space-separated
    /// words of DisplayText, so "Ann Lee" gives first name "Ann" and last name "Lee".
    /// </summary>
    partial void OnEditEmployeeChanged(ComboboxItem oldValue, ComboboxItem newValue)
    {
        if(newValue is not null)
        {
            DriverFirstName = newValue.DisplayText.Split(" ")[0];
            DriverLastName = newValue.DisplayText.Split(" ")[1];
        }
    }
    #endregion
}
