/*
 * Pushes locally edited inspection and checkoff records to the server, with one private method per
 * record type, each given the pending SyncQueue entries for that type. Every method works the same
 * way. It collects the distinct SyncIds and loads the matching local rows still flagged IsDirty.
 * For "U" entries it sends those rows as a table-valued parameter to a stored procedure, along
 * with the device name. When the server returns one row per row sent, it clears the dirty flags
 * and drops those entries. Entries with any other operation are dropped after the update step, and
 * if no dirty row is found at all, every entry is dropped.
 */
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;


namespace PortalApp.Services
{
    public partial class DataSyncService : IDataSyncService, IDisposable
    {
		/// <summary>
		/// Handles queue entries for ExtinguisherCheckoff rows. Example: entries U(A), U(A), D(B)
		/// give syncIds [A, B]. If only A's row is dirty, the procedure gets that one row, a
		/// one-row result removes both U entries, and then the D entry is removed.
		/// </summary>
		private async Task ExtinguisherCheckoff_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
			// Queue SyncIds are strings, so each record's SyncId goes through ToString before the
			// Contains check. Rows whose IsDirty flag is already cleared are left out.
			var allDirty = await _dataService.GetLocalTableAsync<ExtinguisherCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				// Any exception from the server call or the local writes is caught and discarded,
				// and entries not yet removed stay queued for the next pass.
				try
				{
					// Only entries marked "U" lead to a server call; every other operation code is
					// just removed below.
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						// Entries whose record is not dirty still sit in updates, so dirtyUpdates
						// can hold fewer rows than updates has entries.
						var dirtyUpdates = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						// The device name, not a user account, fills the @userId parameter.
						var deviceId = DeviceManager.DeviceName;
						// The TypeName must match the server's table type, and ToDataTable must
						// yield the columns that type expects.
						var parameters = new[]
						{
                        new SqlParameter("@checkoff", dirtyUpdates.ToDataTable())
                            { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.extinguisherCheckoff_Tvp" },
                        new SqlParameter("@userId", deviceId)
                    };

						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateExtinguisherInspection", parameters);

						// Any other result count leaves the flags set and the U entries queued, so
						// the same rows go out again on the next sync pass.
						if (result.Count == dirtyUpdates.Count)
						{
							// Flags are cleared and saved locally before the queue entries are
							// removed. If a later call throws, the entries remain and the rows are
							// resent rather than lost.
							foreach (var u in dirtyUpdates) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(dirtyUpdates, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					// Runs whether or not the counts matched, so non-"U" entries are removed even
					// when U entries are kept for retry.
					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				// No dirty row matched any entry, so nothing is sent and every entry in the batch
				// is removed, "U" entries included.
				await _dataService.RemoveLocalAsync(items);
			}
		}

		private async Task CompletedExtinguisherInspection_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
			var allDirty = await _dataService.GetLocalTableAsync<CompletedExtinguisherInspection>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				try
				{
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						var dirtyUpdates = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						var deviceId = DeviceManager.DeviceName;
						var parameters = new[]
						{
                        new SqlParameter("@inspection", dirtyUpdates.ToDataTable())
                            { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.completedExtinguisherInspection_Tvp" },
                        new SqlParameter("@userId", deviceId)
                    };

						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateCompletedExtinguisherInspection", parameters);

						if (result.Count == dirtyUpdates.Count)
						{
							foreach (var u in dirtyUpdates) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(dirtyUpdates, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				await _dataService.RemoveLocalAsync(items);
			}
		}

		/// <summary>
		/// Same flow for WarehouseInspection rows sent through app_updateWarehouseInspection.
		/// </summary>
		private async Task WarehouseInspection_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();

			var allDirty = await _dataService.GetLocalTableAsync<WarehouseInspection>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				try
				{
					// Process Updates Only
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						var dirtyUpdates = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						var deviceId = DeviceManager.DeviceName;
						var parameters = new[]
						{
                        new SqlParameter("@inspection", dirtyUpdates.ToDataTable())
                            { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.whsInspection_Tvp" },
                        new SqlParameter("@userId", deviceId)
                    };

						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateWarehouseInspection", parameters);

						if (result.Count == dirtyUpdates.Count)
						{
							foreach (var u in dirtyUpdates) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(dirtyUpdates, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					// Remaining IDs to remove (includes deletes)
					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				// No Record - remove all
				await _dataService.RemoveLocalAsync(items);
			}
		}

		private async Task WarehouseInspectionCheckoff_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
			var allDirty = await _dataService.GetLocalTableAsync<WarehouseInspectionCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				try
				{
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						var dirtyUpdates = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						var deviceId = DeviceManager.DeviceName;
						var parameters = new[]
						{
                        new SqlParameter("@checkoff", dirtyUpdates.ToDataTable())
                            { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.whsInspectionCheckoffs_Tvp" },
                        new SqlParameter("@userId", deviceId)
                    };

						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateWarehouseInspectionCheckoff", parameters);

						if (result.Count == dirtyUpdates.Count)
						{
							foreach (var u in dirtyUpdates) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(dirtyUpdates, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				await _dataService.RemoveLocalAsync(items);
			}
		}

		/// <summary>
		/// Same flow for SafetyItemCheckoff rows; updatesOnly is built exactly like dirtyUpdates in
		/// the other methods.
		/// </summary>
		private async Task SafetyInspectionCheckoff_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
			var allDirty = await _dataService.GetLocalTableAsync<SafetyItemCheckoff>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				try
				{
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						var updatesOnly = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						var deviceId = DeviceManager.DeviceName;
						var parameters = new[]
						{
                        new SqlParameter("@checkoff", updatesOnly.ToDataTable())
                            { SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.safetyInspectionCheckoff_Tvp" },
                        new SqlParameter("@userId", deviceId)
                    };

						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateSafetyInspectionCheckoff", parameters);

						// If updates held entries but none of their records were dirty, an empty
						// table is sent. A result with no rows then matches at zero and removes
						// those entries.
						if (result.Count == updatesOnly.Count)
						{
							foreach (var u in updatesOnly) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(updatesOnly, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				await _dataService.RemoveLocalAsync(items);
			}
		}

		private async Task CompletedSafetyInspection_SyncToServer(List<SyncQueue> items)
		{
			var syncIds = items.Select(i => i.SyncId).Distinct().ToList();
			var allDirty = await _dataService.GetLocalTableAsync<CompletedSafetyInspection>(o => syncIds.Contains(o.SyncId.ToString()) && o.IsDirty);

			if (allDirty.Any())
			{
				try
				{
					var updates = items.Where(i => i.Operation == "U").ToList();

					if (updates.Any())
					{
						var updateIds = updates.Select(i => i.SyncId).Distinct().ToList();
						var dirtyUpdates = allDirty.Where(d => updateIds.Contains(d.SyncId.ToString())).ToList();

						var deviceId = DeviceManager.DeviceName;
						var parameters = new[]
						{
						new SqlParameter("@inspection", dirtyUpdates.ToDataTable())
							{ SqlDbType = System.Data.SqlDbType.Structured, TypeName = "dbo.completedSafetyInspection_Tvp" },
						new SqlParameter("@userId", deviceId)
					};

						// The returned ServerSyncDto rows are used only for their count; their
						// contents are not read.
						var result = await SqlDataProvider.RunUpdateProcedureAsync_Prod<ServerSyncDto>("app_updateCompletedSafetyInspection", parameters);

						if (result.Count == dirtyUpdates.Count)
						{
							foreach (var u in dirtyUpdates) { u.IsDirty = false; }
							await _dataService.UpdateLocalAsync(dirtyUpdates, false);
							await _dataService.RemoveLocalAsync(updates);
						}
					}

					await _dataService.RemoveLocalAsync(items.Where(i => i.Operation != "U").ToList());
				}
				catch (Exception)
				{
				}
			}
			else
			{
				await _dataService.RemoveLocalAsync(items);
			}
		}
    }
}
