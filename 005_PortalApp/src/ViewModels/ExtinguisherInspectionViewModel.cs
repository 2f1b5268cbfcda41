using PortalApp.Interfaces;

namespace PortalApp.ViewModels;

/// <summary>
/// The extinguisher walk uses the same floor maps, checkoffs and completion as the safety
/// inspection.
/// </summary>
public partial class ExtinguisherInspectionViewModel(IDataService dataService, IDataSyncService syncService)
    : SafetyInspectionViewModel(dataService, syncService)
{
}
