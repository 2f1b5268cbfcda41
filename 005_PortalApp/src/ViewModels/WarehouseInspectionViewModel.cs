/*
 * Runs a monthly inspection checklist split into an Office area and a Warehouse area, backed by a
 * local data store and a sync service. CacheData loads this month's checkoff record, the raw
 * inspection rows, the zones and a joined view of the rows. Choosing an area narrows the view to
 * that area's zones and shows one zone at a time; Next and Prev cycle through those zones. Each
 * edit changes the raw WarehouseInspection row, saves it locally marked dirty, re-runs the view
 * query and rebuilds the displayed rows. Edits are refused once the selected area, or both areas,
 * are checked off.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PortalApp.ViewModels
{
    public partial class WarehouseInspectionViewModel : ObservableObject, IViewModel
    {
        private readonly Dictionary<int, ObservableCollection<WarehouseInspectionView>> _sectionCache = new();

        /// <summary>
        /// Holds a ZoneId, not a position; NextSection and PrevSection look up its index in the
        /// area's ordered zone list. Once an area is chosen, GetInspectionData replaces the
        /// starting value of 1 with the area's lowest zone.
        /// </summary>
        [ObservableProperty]
        private int sectionNumber = 1;

        [ObservableProperty]
        private string inspectionStatus = "Incomplete";

        /// <summary>
        /// Set only after an edit in OkayCheck, IssueCheck or HandleRowTap, so it stays false after
        /// loading until the first edit.
        /// </summary>
        [ObservableProperty]
        private bool completeButtonEnabled = false;

        /// <summary>
        /// Rows of the current zone within the selected area. It is replaced by a new collection
        /// each time rather than changed in place, so bindings see a property change.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<WarehouseInspectionView> sectionData;

        [ObservableProperty]
        private string sectionName;

        /// <summary>
        /// The row shown in the hazard popup; UpdateHazardClass copies its IssueHazardClass onto
        /// the stored row, so the popup edits this object directly.
        /// </summary>
        [ObservableProperty]
        private WarehouseInspectionView inspectionEdit;

        [ObservableProperty]
        private bool hazardClassPopupOpen = false;

        [ObservableProperty]
        private bool inspectionFormVisible = false;

        /// <summary>
        /// Compared against "Office" in most places, and any other value is handled as the
        /// warehouse. Setting it runs OnSelectedAreaChanged, which loads that area.
        /// </summary>
        [ObservableProperty]
        private string selectedArea;

        /// <summary>
        /// Raised with "Left" by NextSection and "Right" by PrevSection, only after the new zone's
        /// rows and indicators are in place.
        /// </summary>
        public event Action<string> SectionChanged;

        public List<string> HazardList { get; } = new List<string> { "A", "B", "C" };
        public List<string> AreaList { get; } = new List<string> { "Office", "Warehouse" };

        public ObservableCollection<SectionIndicator> SectionIndicators { get; } = new ObservableCollection<SectionIndicator>();

        /// <summary>
        /// Read from preferences on every access, and empty when no user is stored;
        /// CompleteInspection records it as the employee who signed off.
        /// </summary>
        public string User => Preferences.Get("User", string.Empty);

        /// <summary>
        /// Today's date formatted as a month name, a hyphen and a four-digit year.
        /// </summary>
        public string InspectionDate => DateTime.Today.ToString("MMM-yyyy");

        /// <summary>
        /// A left join, so rows without a matching description still appear, with a null
        /// Description.
        /// </summary>
        private string GetInspectionsQuery = @"
            SELECT
                i.Id, i.ZoneId, d.Description, i.InspectionDate, i.InspectionOkay, i.InspectionIssue, i.InspectionComment, i.IssueHazardClass, i.IssueResolveDate
            FROM WarehouseInspections i
            LEFT JOIN InspectionDescriptions d ON d.id = i.DescriptionId
            ORDER BY i.id;
        ";

        /// <summary>
        /// Raw rows that the edit methods change and save; the view lists below are rebuilt from
        /// the query after each save.
        /// </summary>
        private List<WarehouseInspection> Inspections { get; set; }
        private List<WarehouseInspectionView> InspectionViews { get; set; }
        /// <summary>
        /// The subset of InspectionViews that belongs to the selected area; it is null until an
        /// area is chosen.
        /// </summary>
        private List<WarehouseInspectionView> AreaInspections { get; set; }
        private List<InspectionZone> Zones { get; set; }
        /// <summary>
        /// The checkoff for the current month and year; every edit guard reads its two completion
        /// flags.
        /// </summary>
        private WarehouseInspectionCheckoff Checkoff { get; set; }

        private readonly IDataService _dataService;
        private readonly IDataSyncService _syncService;

        public WarehouseInspectionViewModel(IDataService dataService, IDataSyncService syncService)
        {
            _dataService = dataService;
            _syncService = syncService;
        }

        /// <summary>
        /// Only loads the data. Nothing is shown until SelectedArea is set.
        /// </summary>
        [RelayCommand]
        public async Task InitializeAsync()
        {
            await CacheData();
            await Task.Yield();
        }

        /// <summary>
        /// Wraps forward through the area's zones. Worked example: with zones [1, 2, 5] and
        /// SectionNumber 5, the index is 2 and (2 + 1) % 3 = 0, so the next zone is 1. This needs
        /// an area to be chosen, with at least one zone.
        /// </summary>
        [RelayCommand]
        private async Task NextSection()
        {
            var zones = AreaInspections.Select(ai => ai.ZoneId).Distinct().OrderBy(z => z).ToList();
            int currentIndex = zones.IndexOf(SectionNumber);
            SectionNumber = zones[(currentIndex + 1) % zones.Count];
            await UpdateInspectionData();
            UpdateIndicators();
            SectionChanged?.Invoke("Left");
        }

        /// <summary>
        /// Adding Count keeps the index from going negative. With zones [1, 2, 5] and SectionNumber
        /// 1, (0 - 1 + 3) % 3 = 2, which gives zone 5.
        /// </summary>
        [RelayCommand]
        private async Task PrevSection()
        {
            var zones = AreaInspections.Select(ai => ai.ZoneId).Distinct().OrderBy(z => z).ToList();
            int currentIndex = zones.IndexOf(SectionNumber);
            SectionNumber = zones[(currentIndex - 1 + zones.Count) % zones.Count];
            await UpdateInspectionData();
            UpdateIndicators();
            SectionChanged?.Invoke("Right");
        }

        /// <summary>
        /// Toggles Okay. Turning it on clears Issue, while turning it off leaves Issue as it is.
        /// </summary>
        [RelayCommand]
        private async Task OkayCheck(WarehouseInspectionView inspection)
        {
            // The completion flag for the selected area alone; the next line separately blocks
            // edits when both areas are done.
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete) return;
            if (complete) return;
            // The view row is matched to its raw row by Id, and the raw row is the one saved,
            // because the view comes from a query.
            var ins = Inspections.First(i => i.Id == inspection.Id);
            ins.InspectionOkay = !ins.InspectionOkay;
            if (ins.InspectionOkay) ins.InspectionIssue = false;
            ins.IsDirty = true;
            await _dataService.UpdateLocalAsync(ins, true);
            // Re-reads the joined view after the local write, and the area's rows from it, so the
            // rows shown and the completion check carry the saved values.
            InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
            AreaInspections = InspectionViews.Where(iv => AreaInspections.Any(a => a.Id == iv.Id)).ToList();
            SectionData = new ObservableCollection<WarehouseInspectionView>(AreaInspections.Where(d => d.ZoneId == SectionNumber));
            // Enabled when every row in the area is marked Okay or Issue. For example, with 10
            // rows of which 9 are marked, it stays false.
            CompleteButtonEnabled = AreaInspections.All(i => i.InspectionOkay || i.InspectionIssue) && !complete;
            await UpdateIssueReported();
        }

        /// <summary>
        /// Scans every raw row in both areas, not only the selected one. It writes the checkoff
        /// only when the flag actually changes.
        /// </summary>
        private async Task UpdateIssueReported()
        {
            bool issueReported = Inspections.Any(i => i.InspectionIssue);
            if (Checkoff.IssueReported != issueReported)
            {
                Checkoff.IssueReported = issueReported;
                Checkoff.IsDirty = true;
                await _dataService.UpdateLocalAsync(Checkoff, true);
            }
        }

        /// <summary>
        /// The mirror of OkayCheck: turning Issue on clears Okay, and turning it off leaves Okay as
        /// it is.
        /// </summary>
        [RelayCommand]
        private async Task IssueCheck(WarehouseInspectionView inspection)
        {
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete) return;
            if (complete) return;
            var ins = Inspections.First(i => i.Id == inspection.Id);
            ins.InspectionIssue = !ins.InspectionIssue;
            if (ins.InspectionIssue) ins.InspectionOkay = false;
            ins.IsDirty = true;
            await _dataService.UpdateLocalAsync(ins, true);
            InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
            AreaInspections = InspectionViews.Where(iv => AreaInspections.Any(a => a.Id == iv.Id)).ToList();
            SectionData = new ObservableCollection<WarehouseInspectionView>(InspectionViews.Where(d => d.ZoneId == SectionNumber));
            CompleteButtonEnabled = AreaInspections.All(i => i.InspectionOkay || i.InspectionIssue) && !complete;
            await UpdateIssueReported();
        }

        /// <summary>
        /// The prompt starts with the existing comment and allows 255 characters. Cancel returns
        /// null and nothing is saved, while OK with a blank entry saves an empty comment.
        /// Completion and the issue flag are not recomputed here, since a comment affects neither.
        /// </summary>
        [RelayCommand]
        private async Task EnterInspectionComment(WarehouseInspectionView inspection)
        {
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete) return;
            if (complete) return;
            var ins = Inspections.First(i => i.Id == inspection.Id);
            var comment = await Application.Current.MainPage.DisplayPromptAsync("Add Inspection Comment", $"{SectionName} - {inspection.Description}", "OK", "Cancel", "Enter comment...", maxLength: 255, keyboard: Keyboard.Default, initialValue: inspection.InspectionComment);
            if (comment != null)
            {
                ins.InspectionComment = comment;
                ins.IsDirty = true;
                await _dataService.UpdateLocalAsync(ins, true);
                InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
                AreaInspections = InspectionViews.Where(iv => AreaInspections.Any(a => a.Id == iv.Id)).ToList();
                SectionData = new ObservableCollection<WarehouseInspectionView>(InspectionViews.Where(d => d.ZoneId == SectionNumber));
            }
        }

        /// <summary>
        /// Only opens the popup; the value is saved in UpdateHazardClass.
        /// </summary>
        [RelayCommand]
        private async Task OpenHazardClassPopup(WarehouseInspectionView inspection)
        {
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete) return;
            if (complete) return;
            InspectionEdit = inspection;
            HazardClassPopupOpen = true;
        }

        /// <summary>
        /// The argument is ignored, and the popup closes without saving.
        /// </summary>
        [RelayCommand]
        private async Task CloseHazardClassPopup(WarehouseInspectionView inspection)
        {
            InspectionEdit = null;
            HazardClassPopupOpen = false;
        }

        /// <summary>
        /// Needs InspectionEdit to have been set by OpenHazardClassPopup; the completion guard was
        /// applied when the popup opened.
        /// </summary>
        [RelayCommand]
        private async Task UpdateHazardClass()
        {
            var ins = Inspections.First(i => i.Id == InspectionEdit.Id);
            ins.IssueHazardClass = InspectionEdit.IssueHazardClass;
            ins.IsDirty = true;
            await _dataService.UpdateLocalAsync(ins, true);
            InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
            AreaInspections = InspectionViews.Where(iv => AreaInspections.Any(a => a.Id == iv.Id)).ToList();
            SectionData = new ObservableCollection<WarehouseInspectionView>(InspectionViews.Where(d => d.ZoneId == SectionNumber));
            InspectionEdit = null;
            HazardClassPopupOpen = false;
        }

        [RelayCommand]
        private async Task CompleteInspection()
        {
            // Checks rows in both areas, so an unclassified issue in the other area also blocks
            // sign-off.
            if (Inspections.Any(i => i.InspectionIssue && string.IsNullOrEmpty(i.IssueHazardClass)))
            {
                await Application.Current.MainPage.DisplayAlert("Warning", "There are inspections with issues reported that have no hazard class assigned.", "OK");
                return;
            }

            // Only the exact value "Warehouse" signs off the warehouse; every other value signs
            // off the office.
            if (SelectedArea == "Warehouse")
            {
                Checkoff.WarehouseComplete = true;
                Checkoff.WarehouseDate = DateTime.Now;
                Checkoff.WarehouseEmployee = User;
            }
            else
            {
                Checkoff.OfficeComplete = true;
                Checkoff.OfficeDate = DateTime.Now;
                Checkoff.OfficeEmployee = User;
            }

            Checkoff.IsDirty = true;
            await _dataService.UpdateLocalAsync(Checkoff, true);

            // After the sign-off just saved, this flag is true, so the status shows Complete.
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            InspectionStatus = complete ? "Complete" : "Incomplete";
            _syncService.PushPendingChanges(string.Empty);
        }

        /// <summary>
        /// Builds one indicator per distinct zone in the area, in ascending order, and marks active
        /// the one equal to SectionNumber. The new list is built first, then the bound collection
        /// is cleared and refilled.
        /// </summary>
        private void CreateIndicators(int numIndicators = 24)
        {
            var newIndicators = new List<SectionIndicator>();
            foreach (var indicator in AreaInspections.Select(ai => ai.ZoneId).Distinct().OrderBy(z => z))
            {
                newIndicators.Add(new SectionIndicator(indicator, indicator == SectionNumber));
            }

            SectionIndicators.Clear();
            foreach (var item in newIndicators) SectionIndicators.Add(item);
        }

        /// <summary>
        /// Flips IsActive in place without rebuilding, which relies on the indicators still
        /// matching the area's zones.
        /// </summary>
        private void UpdateIndicators()
        {
            foreach (var indicator in SectionIndicators)
            {
                indicator.IsActive = (indicator.Index == SectionNumber);
            }
        }

        private async Task CacheData()
        {
            // Needs a checkoff row for the current month and year; First takes the first match.
            var checkoffs = await _dataService.GetLocalTableAsync<WarehouseInspectionCheckoff>(c => c.InspectionMonth == DateTime.Now.Month && c.InspectionYear == DateTime.Now.Year);
            Checkoff = checkoffs.First();
            Inspections = await _dataService.GetLocalTableAsync<WarehouseInspection>();
            // Shows Complete only when both areas are done; choosing an area later sets the status
            // from that area's flag alone.
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete)
                InspectionStatus = "Complete";

            Zones = await _dataService.GetLocalTableAsync<InspectionZone>();
            InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
        }

        private async Task GetInspectionData()
        {
            // Zones 11 to 15 form the Office area, and every other zone belongs to the Warehouse.
            var officeZones = new List<int> { 11, 12, 13, 14, 15 };
            AreaInspections = SelectedArea == "Office" ? InspectionViews.Where(iv => officeZones.Contains(iv.ZoneId)).ToList() : InspectionViews.Where(iv => !officeZones.Contains(iv.ZoneId)).ToList();
            // Starts at the lowest zone in the area, which needs the area to have at least one
            // row.
            SectionNumber = AreaInspections.OrderBy(i => i.ZoneId).First().ZoneId;
            SectionData = new ObservableCollection<WarehouseInspectionView>(AreaInspections.Where(d => d.ZoneId == SectionNumber));
            CreateIndicators(SectionData.Count);
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            InspectionStatus = complete ? "Complete" : "Incomplete";
            // Needs the Zones table to hold an entry whose Id equals this ZoneId.
            SectionName = Zones.First(z => z.Id == SectionNumber).Zone;
        }

        /// <summary>
        /// Rebuilds from the cached AreaInspections without re-reading the store, since moving
        /// between zones changes no data.
        /// </summary>
        private async Task UpdateInspectionData()
        {
            SectionData = new ObservableCollection<WarehouseInspectionView>(AreaInspections.Where(d => d.ZoneId == SectionNumber));
            SectionName = Zones.First(z => z.Id == SectionNumber).Zone;
        }

        /// <summary>
        /// An entry point by field name, public for callers outside the commands. Unlike OkayCheck
        /// and IssueCheck, toggling either flag here always clears the other one. After any change
        /// it saves, re-reads, recomputes completion and the issue flag, and then pushes changes
        /// through the sync service.
        /// </summary>
        public async Task HandleRowTap(WarehouseInspectionView ins, string field)
        {
            bool complete = SelectedArea == "Office" ? Checkoff.OfficeComplete : Checkoff.WarehouseComplete;
            if (Checkoff.WarehouseComplete && Checkoff.OfficeComplete) return;
            if (complete) return;
            var inspection = Inspections.FirstOrDefault(i => i.Id == ins.Id);
            if (inspection != null)
            {
                switch (field)
                {
                    case "InspectionOkay":
                        inspection.InspectionOkay = !inspection.InspectionOkay;
                        inspection.InspectionIssue = false;
                        inspection.IsDirty = true;
                        break;
                    case "InspectionIssue":
                        inspection.InspectionIssue = !inspection.InspectionIssue;
                        inspection.InspectionOkay = false;
                        inspection.IsDirty = true;
                        break;
                    case "InspectionComment":
                        var comment = await Application.Current.MainPage.DisplayPromptAsync("Add Inspection Comment", "Enter comment for this section below", "Accept", "Cancel", "enter comment...", initialValue: ins.InspectionComment);
                        // A null result means the prompt was cancelled, so the method returns
                        // before saving.
                        if (comment == null) return;
                        inspection.InspectionComment = comment;
                        inspection.IsDirty = true;
                        break;
                    case "IssueHazardClass":
                        // "Clear" is the destructive button and stores an empty hazard class;
                        // "Cancel" leaves the row unchanged.
                        var hazard = await Application.Current.MainPage.DisplayActionSheet("Inspection Hazard Classification", "Clear", "Cancel", "A", "B", "C");
                        if (hazard == "Cancel") return;
                        inspection.IssueHazardClass = hazard == "Clear" ? string.Empty : hazard;
                        inspection.IsDirty = true;
                        break;
                }
                // Runs even when the field name matches no case, which saves and refreshes the row
                // without changing it.
                await _dataService.UpdateLocalAsync(inspection, true);
                InspectionViews = await _dataService.RunLocalQueryAsync<WarehouseInspectionView>(GetInspectionsQuery, null);
                var officeZones = new List<int> { 11, 12, 13, 14, 15 };
                // Rebuilds the area from the zone list, unlike the command methods, which keep the
                // Ids already in AreaInspections.
                AreaInspections = SelectedArea == "Office" ? InspectionViews.Where(iv => officeZones.Contains(iv.ZoneId)).ToList() : InspectionViews.Where(iv => !officeZones.Contains(iv.ZoneId)).ToList();
                SectionData = new ObservableCollection<WarehouseInspectionView>(AreaInspections.Where(d => d.ZoneId == SectionNumber));
                CompleteButtonEnabled = AreaInspections.All(i => i.InspectionOkay || i.InspectionIssue) && !complete;
                await UpdateIssueReported();
                _syncService.PushPendingChanges(string.Empty);
            }
        }

        /// <summary>
        /// The change hook generated for selectedArea. It loads the chosen area before showing the
        /// form, so the form never appears empty.
        /// </summary>
        async partial void OnSelectedAreaChanged(string oldValue, string newValue)
        {
            await GetInspectionData();
            InspectionFormVisible = true;
        }
    }
}
