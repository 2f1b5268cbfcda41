/*
 * Backs a shipping-runs screen: it loads door and driver choices and the run list from a local
 * data service, and adds, edits and deletes runs through popup flags and commands. InitializeAsync
 * has to run first, because editing and deleting look runs up in AllRuns, which GetShippingRuns
 * fills. Each change is written through the data service and then both run lists are reloaded. The
 * edit popup state, SelectedEditRun plus the Edit properties, is shared by OpenEditPopup,
 * AcceptEdit and CancelEdit.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class ShippingRunsViewModel : ObservableObject, IViewModel
    {
        public ShippingRunsViewModel(IDataService dataService)
        {
            _dataService = dataService;
        }

        readonly IDataService _dataService;

        /// <summary>
        /// Reads the value stored under the preference key "User", or an empty string when none is
        /// set.
        /// </summary>
        string User => Preferences.Get(nameof(User), string.Empty);


        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// The generated ShippingRuns property raises change notifications, and GetShippingRuns
        /// replaces the whole collection on each reload rather than editing it in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ShippingRunDto> shippingRuns = new();

        [ObservableProperty]
        private string newRunId = string.Empty;

        [ObservableProperty]
        private string newRunName = string.Empty;

        [ObservableProperty]
        private bool newPopupOpen;

        [ObservableProperty]
        private ObservableCollection<ComboboxItem> doorList = new();

        [ObservableProperty]
        private ComboboxItem newRunDoorSelected;

        [ObservableProperty]
        private ObservableCollection<ComboboxItem> driverList = new();

        [ObservableProperty]
        private ComboboxItem newDriverSelected;

        [ObservableProperty]
        private string editRunId = string.Empty;

        [ObservableProperty]
        private string editRunName = string.Empty;

        [ObservableProperty]
        private bool editPopupOpen;

        #endregion


        #region Properties

        /// <summary>
        /// Holds the run entities, used to find a run by RunId for editing and deleting; it is null
        /// until GetShippingRuns has run.
        /// </summary>
        private List<ShippingRun> AllRuns { get; set; }

        /// <summary>
        /// Set by OpenEditPopup; AcceptEdit changes this same instance and saves it.
        /// </summary>
        private ShippingRun SelectedEditRun { get; set; }

        /// <summary>
        /// Typed as object because OpenEditPopup stores the int DoorId here, and AcceptEdit turns
        /// it back into an int through ToString.
        /// </summary>
        [ObservableProperty]
        private object editRunDoor;

        [ObservableProperty]
        private object editDriver;

        #endregion


        #region Commands

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Door and driver choices are loaded before the runs, so the pickers are filled when
            // the list appears.
            await BindSelectorData();

            await GetShippingRuns();

            await Task.Yield();
        }

        [RelayCommand]
        private async Task OpenNewPopup()
        {
            NewPopupOpen = true;
        }

        [RelayCommand]
        private async Task AddNewRun()
        {
            // Incomplete input returns quietly and leaves the popup open with what was typed.
            if (string.IsNullOrEmpty(NewRunId) || string.IsNullOrEmpty(NewRunName) || NewRunDoorSelected == null || NewDriverSelected == null) return;

            // The combobox Values are the int ids from BindSelectorData, so for example Value 4
            // gives "4" and parses back to 4.
            ShippingRun newRun = new ShippingRun
            {
                RunId = NewRunId,
                RunName = NewRunName,
                DoorId = int.Parse(NewRunDoorSelected.Value.ToString()),
                DriverId = int.Parse(NewDriverSelected.Value.ToString()),
                RunVisible = true
            };
            await _dataService.InsertLocalAsync(newRun);

            await GetShippingRuns();

            // The fields are cleared only after the new run is saved and the list is reloaded.
            await CloseNewPopup();
        }

        [RelayCommand]
        private async Task CloseNewPopup()
        {
            NewRunId = string.Empty;
            NewRunName = string.Empty;
            NewRunDoorSelected = null;
            NewDriverSelected = null;

            NewPopupOpen = false;
        }

        [RelayCommand]
        private async Task OpenEditPopup(string runId)
        {
            // The first run with a matching RunId is taken; if none matches, the popup stays
            // closed.
            SelectedEditRun = AllRuns.FirstOrDefault(r => r.RunId == runId);

            if (SelectedEditRun != null)
            {
                EditRunId = SelectedEditRun.RunId;
                EditRunName = SelectedEditRun.RunName;
                EditRunDoor = SelectedEditRun.DoorId;
                EditDriver = SelectedEditRun.DriverId;

                EditPopupOpen = true;
            }
        }

        [RelayCommand]
        private async Task AcceptEdit()
        {
            // RunId is not editable, so only the name, door and driver are checked and copied
            // back.
            if (string.IsNullOrEmpty(EditRunName) || EditRunDoor == null || EditDriver == null) return;

            SelectedEditRun.RunName = EditRunName;
            SelectedEditRun.DoorId = int.Parse(EditRunDoor.ToString());
            SelectedEditRun.DriverId = int.Parse(EditDriver.ToString());

            await _dataService.UpdateLocalAsync(SelectedEditRun, true);

            await GetShippingRuns();

            await CancelEdit();
        }

        [RelayCommand]
        private async Task CancelEdit()
        {
            EditRunId = string.Empty;
            EditRunName = string.Empty;
            EditRunDoor = null;
            EditDriver = null;

            EditPopupOpen = false;
        }

        [RelayCommand]
        private async Task DeleteRun(string runId)
        {
            // DisplayAlert returns true only when "Okay" is chosen.
            bool delete = await Application.Current.MainPage.DisplayAlert("Confirm Deletion", $"Are you sure you want to delete run {runId}", "Okay", "Cancel");

            if (delete == true)
            {
                // The run is found by RunId in the entity list, because the service removes
                // entities, not list rows.
                ShippingRun selectedRun = AllRuns.FirstOrDefault(r => r.RunId == runId);

                if (selectedRun != null)
                {
                    await _dataService.RemoveLocalAsync(selectedRun);

                    await GetShippingRuns();
                }
            }
        }

        #endregion


        private async Task BindSelectorData()
        {
            // Doors
            var doors = await _dataService.GetLocalTableAsync<ShippingDoor>();
            // A door is shown by its id as text, and the id itself is the value.
            DoorList = new ObservableCollection<ComboboxItem>(doors.Select(d => new ComboboxItem
            {
                DisplayText = d.DoorId.ToString(),
                Value = d.DoorId
            }).ToList());

            // Drivers
            var drivers = await _dataService.GetLocalTableAsync<ShippingDriver>();
            // Drivers are shown here as "First Last", while the run list query builds "Last,
            // First".
            DriverList = new ObservableCollection<ComboboxItem>(drivers.Select(d => new ComboboxItem
            {
                DisplayText = $"{d.DriverFirstName} {d.DriverLastName}",
                Value = d.DriverId
            }).ToList());
        }

        private async Task GetShippingRuns()
        {
            // Entities and display rows are read separately: the entities feed lookups, and the
            // query feeds the bound list.
            AllRuns = await _dataService.GetLocalTableAsync<ShippingRun>();

            // The inner JOIN leaves out any run whose DriverId has no driver row, so such a run
            // stays in AllRuns but does not appear in ShippingRuns.
            string query = @"SELECT r.RunId, r.RunName, r.DoorId, r.DriverId, d.DriverLastName || ', ' || d.DriverFirstName AS Driver, r.RunVisible FROM ShippingRuns r JOIN ShippingDrivers d on d.DriverId = r.DriverId;";

            // Ordering parses RunId as an int after dropping A, B and C, so "12B" sorts as 12. A
            // RunId that still does not parse, or is empty, sorts after all others. Runs that share a
            // number keep the order the query returned.
            var runs = await _dataService.RunLocalQueryAsync<ShippingRunDto>(query);

            // Strip A, B, and C out of RunId before parsing to int
            ShippingRuns = new ObservableCollection<ShippingRunDto>(runs.OrderBy(x => int.TryParse(x.RunId.ToString().Replace("A", string.Empty).Replace("B", string.Empty).Replace("C", string.Empty), out int n) ? n : int.MaxValue));
        }



        /// <summary>
        /// Row shape for the run list query; the properties match its column names, and Driver
        /// receives the joined "Last, First" text.
        /// </summary>
        public class ShippingRunDto
        {
            public string RunId { get; set; }
            public string RunName { get; set; }
            public int DoorId { get; set; }
            public int DriverId { get; set; }
            public string Driver { get; set; }
            public bool RunVisible { get; set; }
        }
    }
}
