/*
 * Holds one vehicle inspection as a row of the VehicleInspections SQLite table. Each check result
 * and each reading, kilometres included, is kept as nullable free text, and two flags mark a
 * finished inspection and a reported issue.
 */
using System;

namespace PortalApp.Models;

[SQLite.Table("VehicleInspections")]
public class VehicleInspection: SyncObject
{
    public Guid InspectionId { get; set; }
    public string? Driver { get; set; }
    public DateTime InspectionDate { get; set; }
    public string? VehicleNumber { get; set; }
    public string? PlateNumber { get; set; }
    public string? KilometersStart { get; set; }
    public string? ExteriorLights { get; set; }
    public string? EngineOilLevel { get; set; }
    public string? TransmissionOilLevel { get; set; }
    public string? AntifreezeLevel { get; set; }
    public string? WWAFLevel { get; set; }
    public string? PowerSteeringFluidLevel { get; set; }
    public string? TiresInspection { get; set; }
    public string? ExhaustOperation { get; set; }
    public string? BrakesOperation { get; set; }
    public string? EmergencyBrakes { get; set; }
    public string? HornOperation { get; set; }
    public string? OwnershipInsurance { get; set; }
    public string? TirePressure { get; set; }
    public string? LastOilChangeKM { get; set; }
    public string? InspectedBy { get; set; }
    public bool InspectionComplete { get; set; }
    public bool IssueReported { get; set; }

	/// <summary>
	/// Exposes the inherited Guid sync identifier as a string so it can serve as the table's
	/// primary key, and rows stay keyed by the value used for syncing; a string that is not a GUID
	/// makes the setter throw.
	/// </summary>
	[SQLite.PrimaryKey]
	public string SyncId
	{
		get { return base.SyncId.ToString(); }
		set { base.SyncId = Guid.Parse(value); }
	}
}
