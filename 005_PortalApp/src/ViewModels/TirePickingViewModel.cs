/*
 * Keeps the state of a tire-picking form as observable properties the page can bind to: a location
 * list, the chosen location, an invoice text and a tire count. The CommunityToolkit generates a
 * command from each annotated method. ClearForm puts the fields back to their starting values.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class TirePickingViewModel : ObservableObject, IViewModel
    {
        private readonly IDataSyncService _syncService;
        private readonly IDataService _dataService;
        /// <summary>
        /// Reads the preference stored under the key "User" on every access, giving an empty string
        /// when none is saved.
        /// </summary>
        private string User => Preferences.Get(nameof(User), string.Empty);

        [ObservableProperty] private ObservableCollection<ComboboxItem> locationList = [];
        [ObservableProperty] private string selectedLocation;
        [ObservableProperty] private string invoiceText;
        /// <summary>
        /// Starts at 1, the same value ClearForm restores.
        /// </summary>
        [ObservableProperty] private int tireCount = 1;

        public TirePickingViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Only yields once, so the generated command completes asynchronously without other
            // work.
            await Task.Yield();
        }

        [RelayCommand]
        private async Task AcceptTirePick()
        {
            // A null or empty invoice text ends the command at once.
            if (string.IsNullOrEmpty(InvoiceText))
            {
                return;
            }
        }

        [RelayCommand]
        private void ClearForm()
        {
            SelectedLocation = null;
            InvoiceText = null;
            TireCount = 1;
        }
    }
}
