/*
 * Collects a skid putaway from a form with a line code, a skid number and one of Up or Down. It
 * saves the entry locally as a dirty record, asks the sync service to push pending changes, raises
 * SubmissionComplete and clears the form. The change hooks keep the two direction boxes exclusive.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class EnterSkidPutawaysViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        [ObservableProperty]
        private string skidLineCode;

        [ObservableProperty]
        private string skidNumber;

        [ObservableProperty]
        private bool upCheck;

        [ObservableProperty]
        private bool downCheck;

        public event EventHandler SubmissionComplete;

        /// <summary>
        /// Read once when the view model is created; this is an empty string when no "User"
        /// preference is stored.
        /// </summary>
        private string User { get; } = Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);

        public EnterSkidPutawaysViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            ResetForm();
        }

        [RelayCommand]
        private async Task SubmitSkidPutaway()
        {
            // An incomplete form is dropped silently, with no feedback to the user.
            if (string.IsNullOrEmpty(SkidLineCode) || string.IsNullOrEmpty(SkidNumber) || (!UpCheck && !DownCheck))
                return;

            var putaway = new ReturnSkidPutaway
            {
                LineCode = SkidLineCode,
                PalletNumber = SkidNumber,
                Direction = UpCheck ? "UP" : "DOWN",
                ReturnDate = DateTime.Now,
                IsDirty = true  
            };

            await _dataService.InsertLocalAsync(putaway);

            _syncService.PushPendingChanges("");

            SubmissionComplete?.Invoke(this, EventArgs.Empty);

            ResetForm();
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
            // Only checking a box clears the other; unchecking it leaves both false, which the
            // submit guard rejects.
            if (newValue)
                DownCheck = false;
        }

        partial void OnDownCheckChanged(bool oldValue, bool newValue)
        {
            if (newValue)
                UpCheck = false;
        }
    }
}
