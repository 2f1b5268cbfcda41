/*
 * Lists return dates that still have unzoned tower skids, and lets the user pick a row in the
 * grid, choose a zone and a skid count in a popup, and write that zone onto that many skids.
 * InitializeAsync loads the list. ZoneTowerReturn remembers the tapped row and opens the popup.
 * AcceptZone writes the zone and reloads, while CancelZone writes nothing. SelectedReturn,
 * SelectedZone, NumSkids, MaxSkid and PopupVisible are shared by these steps and reset to the same
 * values after an accept or a cancel.
 */
using System.Collections.ObjectModel;


using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using DevExpress.Maui.Charts;
using DevExpress.Maui.Scheduler;
using DevExpress.Maui.Gauges;

using Microsoft.Data.SqlClient;
using Microsoft.Maui.Controls;


using PortalApp.Interfaces;
using PortalApp.Services;
using Plugin.Maui.Audio;
using Microsoft.Maui.Graphics;
using System.Xml.Serialization;
using PortalApp.Models;
using static Android.InputMethodServices.Keyboard;
using Java.Util;
using DevExpress.Maui.Core;

namespace PortalApp.ViewModels
{
    public partial class ReturnsZoningViewModel : ObservableObject, IViewModel
    {
        /// <summary>
        /// One grid row: a return date and, in Returns, how many matching skids that date has; the
        /// property names line up with the query's column aliases.
        /// </summary>
        public class ReturnDto
        {
            public DateTime ReturnDate { get; set; }
            public string ReturnType { get; set; }
            public string ReturnZone { get; set; }
            public int Returns { get; set; }
        
        }



        [ObservableProperty]
        private ObservableCollection<ReturnDto> unprocessedReturnsData;

        [ObservableProperty]
        private bool unprocessedReturnsVisible;

        [ObservableProperty]
        private bool popupVisible;

        [ObservableProperty]
        private string selectedZone;

        /// <summary>
        /// How many skids AcceptZone zones, with one update run per skid.
        /// </summary>
        [ObservableProperty]
        private int numSkids;

        /// <summary>
        /// Set to the tapped row's skid count when the popup opens, so a row with Returns 4 gives
        /// 4.
        /// </summary>
        [ObservableProperty]
        private int maxSkid;

        
        public List<string> ZoneList { get; set; }


        public string User { get; }

        /// <summary>
        /// Row tapped in the grid; AcceptZone uses only its date.
        /// </summary>
        private ReturnDto SelectedReturn { get; set; }

       


        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;
        private readonly IAudioManager _audioManager;

        public ReturnsZoningViewModel(IDataService dataService, IDataSyncService syncService, IAudioManager audioManager)
        {
            // Empty string when no user has been stored.
            User = Preferences.Get("User", string.Empty);
            ZoneList = new[] { "TA", "TB", "TC", "TD", "TE", "TF", "TG", "TH", "TJ", "TK", "TM", "TN", "TP" }.ToList();
            _dataService = dataService;
            _syncService = syncService;
            _audioManager = audioManager;
        }


        [RelayCommand]
        public async Task InitializeAsync()
        {
            await LoadUnzonedReturns();

            await Task.Yield();
        }

        [RelayCommand]
        private async Task ZoneTowerReturn(CellData cell)
        {
            // A cell whose item is not a ReturnDto is ignored and the popup stays closed.
            if (cell.Item is ReturnDto item)
            {
                SelectedReturn = item;

                MaxSkid = item.Returns;

                PopupVisible = true;
            }
        }

        [RelayCommand]
        private async Task AcceptZone()
        {
            // Either guard returns with the popup still open and nothing written.
            if (string.IsNullOrEmpty(SelectedZone)) { return; }

            if (SelectedReturn == null) { return; }

            var returnDate = SelectedReturn.ReturnDate;


            // TOP(1) zones a single skid per run; once zoned, that skid no longer matches
            // returnZone IS NULL, so the next run takes another skid of the same date.
            string transferQuery = $@"UPDATE TOP(1) whsReturnSkids SET returnZone = @zone WHERE returnDate = '{returnDate.ToString("yyyyMMdd")}' AND returnZone IS NULL AND returnType = 'Tower' AND completed = 0 AND returnEmployee IS NULL";

            // For example, NumSkids 3 runs the update three times; if only two skids remain, the
            // third run changes no rows, and NumSkids 0 writes nothing.
            for (int i = 0; i < NumSkids; i++)
            {
                await SqlDataProvider.RunQueryAsync(transferQuery, new SqlParameter("@zone", SelectedZone));
            }

            // Reloading before the reset shows the remaining counts, and a date whose skids all
            // got zones drops out of the grid.
            await LoadUnzonedReturns();

            SelectedReturn = null;
            SelectedZone = null;
            MaxSkid = 99;
            NumSkids = 1;

            PopupVisible = false;

        }
        [RelayCommand]
        private void CancelZone()
        {
            SelectedReturn = null;
            SelectedZone = null;
            MaxSkid = 99;
            NumSkids = 1;

            PopupVisible = false;
        }

        private async Task LoadUnzonedReturns()
        {

            // Only unfinished, unzoned tower skids with no return employee are counted, so a date
            // leaves this list once all its skids get a zone. The update in AcceptZone applies
            // the same completed and returnEmployee filter.
            List<ReturnDto> unzonedReturns = await SqlDataProvider.GetListFromQueryStringAsync<ReturnDto>(@"
                SELECT 
                    returnDate,
                    returnType,
                    returnZone,
                    COUNT(*) AS returns
                FROM whsReturnSkids
                WHERE completed = 0 AND returnType = 'Tower' AND returnEmployee IS NULL AND returnZone IS NULL
                GROUP BY returnDate, returnType, returnZone
                ORDER BY returnDate;
            ", "Warehouse");

            // When nothing is found, only the grid is hidden and the previous collection is kept.
            if (unzonedReturns.Any())
            {
                UnprocessedReturnsData = new ObservableCollection<ReturnDto>(unzonedReturns);
                UnprocessedReturnsVisible = true;
            }
            else
            {
                UnprocessedReturnsVisible = false;
            }

        }



    }

}
