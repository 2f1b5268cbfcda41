using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels;

/// <summary>
/// The extinguisher walk runs the safety inspection's floor maps, taps and completion on its own
/// tables: this month's ExtinguisherCheckoffs and CompletedExtinguisherInspections. Each
/// extinguisher shows as a map item placed by its ExtinguisherId.
/// </summary>
public partial class ExtinguisherInspectionViewModel(IDataService dataService, IDataSyncService syncService)
    : SafetyInspectionViewModel(dataService, syncService)
{
    List<ExtinguisherCheckoff> Checkoffs { get; set; }
    CompletedExtinguisherInspection ExtinguisherInspection { get; set; }

    protected override async Task GetCheckoffs()
    {
        static bool ThisMonth(DateTime date) => date.Year == DateTime.Today.Year && date.Month == DateTime.Today.Month;
        Checkoffs = await _dataService.GetLocalTableAsync<ExtinguisherCheckoff>(c => ThisMonth(c.InspectionDate));
        // As in the safety inspection, First throws when the month has no inspection row.
        ExtinguisherInspection = (await _dataService.GetLocalTableAsync<CompletedExtinguisherInspection>(c => ThisMonth(c.StartDate))).First();
        AllCheckoffs = Checkoffs.Select(c => new SafetyItemCheckoff { Id = c.Id, FloorId = c.ExtinguisherId, Location = c.Location, ItemType = "Extinguisher", Inspected = c.Inspected }).ToList();
        Inspection = new CompletedSafetyInspection { Completed = ExtinguisherInspection.Completed };
    }

    protected override Task SaveCheckoff(SafetyItemCheckoff item)
    {
        var checkoff = Checkoffs.First(c => c.Id == item.Id);
        checkoff.Inspected = item.Inspected;
        checkoff.IsDirty = true;
        return _dataService.UpdateLocalAsync(checkoff, true);
    }

    protected override Task SaveInspection()
    {
        ExtinguisherInspection.Completed = Inspection.Completed;
        ExtinguisherInspection.CompletionDate = Inspection.InspectionDate;
        ExtinguisherInspection.InspectedBy = Inspection.InspectedBy;
        ExtinguisherInspection.IsDirty = true;
        return _dataService.UpdateLocalAsync(ExtinguisherInspection, true);
    }
}
