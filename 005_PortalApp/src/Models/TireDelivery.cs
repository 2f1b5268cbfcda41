/*
 * Holds one tire delivery as a row of the TireDeliveries SQLite table and takes its sync identity
 * from SyncObject.
 */
using System;

namespace PortalApp.Models;

[SQLite.Table("TireDeliveries")]
public class TireDelivery: SyncObject
{
	public Guid Id { get; set; }
	public string Customer { get; set; }
	public string CustomerName{ get; set; } =default!;
	public string Run { get; set; }

	public string Driver { get; set; }=default!;

	public string Invoice { get; set; }
	public int Qty { get; set; }
	public bool Completed { get; set; }
	public string? Receiver { get; set; }
	public string Store { get; set; } = "032";

	public DateTime DateDelivered { get; set; }
	public TimeSpan TimeIn { get; set; }
	public TimeSpan TimeReceived { get; set; }
	public bool IsSigned { get; set; }
	public string? CustomerEmail { get; set; }

	/// <summary>
	/// Hides the base Guid behind a string so SQLite can use it as the primary key; assigning text
	/// that is not a GUID makes Guid.Parse throw.
	/// </summary>
	[SQLite.PrimaryKey]
	public string SyncId
	{
		get { return base.SyncId.ToString(); }
		set { base.SyncId = Guid.Parse(value); }
	}

	public TireDelivery() { }
}
