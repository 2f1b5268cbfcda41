/*
 * Pulls server-side changes for return, defect, transfer and shipping records into the local
 * store, one private method per record type. Each method sends the device name and the last stored
 * change id for its sync key, then reads a DataSet whose tables hold, in order, rows to insert,
 * rows to update, ids or rows to delete, and a final one-row table carrying MaxChangeId. Server
 * rows are applied through _dataService, and the new change id is written to _syncState only after
 * every step succeeds. If a step throws, the stored id stays where it was, so the next pull asks
 * for the same range again.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
	/// <summary>
	/// Applies server inserts, updates and deletes for CoreDefectItem, then advances the
	/// "CoreDefectItems" change id.
	/// </summary>
	private async Task CoreDefectItem_SyncFromServer()
	{
		// The change id marks how far this device has already synced. For example, a stored value
		// of 40 asks the server only for changes after 40.
		var parameters = new[]
		{
			new SqlParameter("@userId", DeviceManager.DeviceName),
			new SqlParameter("@changeId", _syncState.Get("CoreDefectItems"))
		};

		var result = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("CoreDefectItems_Pull"), parameters);

		// Any other table count, or a null result, ends the method without touching local data or
		// the stored change id.
		if (result != null && result.Tables.Count == 4)
		{
			//Check any table has rows.
			if (result.Tables[0].Rows.Count > 0 || result.Tables[1].Rows.Count > 0 || result.Tables[2].Rows.Count > 0)
			{
				//Check ChangeId returned
				if (result.Tables[3].Rows.Count > 0)
				{
					var inserts = result.Tables[0].ToList<CoreDefectItem>();
					var updates = result.Tables[1].ToList<CoreDefectItem>();
					// Delete ids arrive as strings in RecordId. int.Parse throws on a null or
					// non-numeric value, which stops the method before the change id is saved.
					var deletes = result.Tables[2].AsEnumerable().Select(row => int.Parse(row.Field<string>("RecordId"))).ToList();

					var totalItemsProcessed = 0;
					// This is the id that will be stored once all changes are applied. If the
					// server returns 57, the next pull sends 57.
					var returnedChangeId = result.Tables[3].Rows[0].Field<int>("MaxChangeId");

					if(inserts.Any())
					{
						// Tagging inserts with "Server" marks them as coming from the pull rather
						// than from local edits.
						foreach (var insert in inserts)
							insert.SyncSource = "Server";

						totalItemsProcessed += await _dataService.InsertLocalAsync(inserts);
					}

					if(updates.Any())
					{
						// The local table is read once, and each FirstOrDefault below scans it, so
						// the cost grows with local rows times updates.
						var localTable = await _dataService.GetLocalTableAsync<CoreDefectItem>();
						foreach (var update in updates)
						{
							// The local SyncId is copied onto the server row so the update targets
							// the existing local record. If no local row matches by Id, the update
							// keeps the SyncId it was loaded with.
							var stock = localTable.FirstOrDefault(s => s.Id == update.Id);
							if(stock != null)
								update.SyncId = stock.SyncId;
						}

						// shouldAddToQueue: false keeps server-originated updates from being treated as
						// local changes.
						totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
					}

					if(deletes.Any())
					{
						var allItems = await _dataService.GetLocalTableAsync<CoreDefectItem>();

						foreach (var id in deletes)
						{
							// Ids with no local match are skipped silently, so a repeated delete
							// is harmless.
							var itemToDelete = allItems.FirstOrDefault(s => s.Id == id);

							if(itemToDelete != null)
							{
								itemToDelete.SyncSource = "Server";
								totalItemsProcessed += await _dataService.RemoveLocalAsync(itemToDelete);
							}
						}
					}

					//Update local ChangeId
					await _syncState.Set("CoreDefectItems", returnedChangeId);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as the item pull, but the server sends only insert and update tables plus the
	/// change id table, so nothing is deleted locally.
	/// </summary>
	private async Task CoreDefectSkid_SyncFromServer()
	{
		var parameters = new[]
		{
			new SqlParameter("@userId", DeviceManager.DeviceName),
			new SqlParameter("@changeId", _syncState.Get("CoreDefectSkids"))
		};

		var result = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("CoreDefectSkids_Pull"), parameters);

		// Three tables are expected here: inserts, updates, and MaxChangeId.
		if (result != null && result.Tables.Count == 3)
		{
			//Check any table has rows.
			if (result.Tables[0].Rows.Count > 0 || result.Tables[1].Rows.Count > 0)
			{
				//Check ChangeId returned
				if (result.Tables[2].Rows.Count > 0)
				{
					var inserts = result.Tables[0].ToList<CoreDefectSkid>();
					var updates = result.Tables[1].ToList<CoreDefectSkid>();

					var totalItemsProcessed = 0;
					var returnedChangeId = result.Tables[2].Rows[0].Field<int>("MaxChangeId");

					if (inserts.Any())
					{
						foreach (var insert in inserts)
							insert.SyncSource = "Server";

						totalItemsProcessed += await _dataService.InsertLocalAsync(inserts);
					}

					if (updates.Any())
					{
						var localTable = await _dataService.GetLocalTableAsync<CoreDefectSkid>();
						foreach (var update in updates)
						{
							var stock = localTable.FirstOrDefault(s => s.Id == update.Id);
							if (stock != null)
								update.SyncId = stock.SyncId;
						}

						totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
					}

					//Update local ChangeId
					await _syncState.Set("CoreDefectSkids", returnedChangeId);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as the item pull, but records are matched by ReturnId rather than Id for both
	/// updates and deletes.
	/// </summary>
	private async Task ReturnSkidPutaway_SyncFromServer()
	{
		var parameters = new[]
		{
			new SqlParameter("@userId", DeviceManager.DeviceName),
			new SqlParameter("@changeId", _syncState.Get("ReturnSkidPutaway"))
		};

		var result = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ReturnSkidPutaway_Pull"), parameters);

		if (result != null && result.Tables.Count == 4)
		{
			//Check any table has rows.
			if (result.Tables[0].Rows.Count > 0 || result.Tables[1].Rows.Count > 0 || result.Tables[2].Rows.Count > 0)
			{
				//Check ChangeId returned
				if (result.Tables[3].Rows.Count > 0)
				{
					var inserts = result.Tables[0].ToList<ReturnSkidPutaway>();
					var updates = result.Tables[1].ToList<ReturnSkidPutaway>();
					var deletes = result.Tables[2].AsEnumerable().Select(row => int.Parse(row.Field<string>("RecordId"))).ToList();

					var totalItemsProcessed = 0;
					var returnedChangeId = result.Tables[3].Rows[0].Field<int>("MaxChangeId");

					if (inserts.Any())
					{
						foreach (var insert in inserts)
							insert.SyncSource = "Server";

						totalItemsProcessed += await _dataService.InsertLocalAsync(inserts);
					}

					if (updates.Any())
					{
						var localTable = await _dataService.GetLocalTableAsync<ReturnSkidPutaway>();
						foreach (var update in updates)
						{
							// ReturnId is the key shared between server rows and local rows for
							// this type.
							var stock = localTable.FirstOrDefault(s => s.ReturnId == update.ReturnId);
							if (stock != null)
								update.SyncId = stock.SyncId;
						}

						totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
					}

					if (deletes.Any())
					{
						var allItems = await _dataService.GetLocalTableAsync<ReturnSkidPutaway>();

						foreach (var id in deletes)
						{
							// Parsed delete ids are compared against ReturnId, so the server's
							// RecordId must carry that value.
							var itemToDelete = allItems.FirstOrDefault(s => s.ReturnId == id);

							if (itemToDelete != null)
							{
								itemToDelete.SyncSource = "Server";
								totalItemsProcessed += await _dataService.RemoveLocalAsync(itemToDelete);
							}
						}
					}

					//Update local ChangeId
					await _syncState.Set("ReturnSkidPutaway", returnedChangeId);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as the item pull for InternalTransfer records, matched by Id, with the change id
	/// stored under "InternalTransfers".
	/// </summary>
	private async Task InternalTransfer_SyncFromServer()
	{
		var parameters = new[]
		{
			new SqlParameter("@userId", DeviceManager.DeviceName),
			new SqlParameter("@changeId", _syncState.Get("InternalTransfers"))
		};

		var result = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("InternalTransfers_Pull"), parameters);

		if (result != null && result.Tables.Count == 4)
		{
			//Check any table has rows.
			if (result.Tables[0].Rows.Count > 0 || result.Tables[1].Rows.Count > 0 || result.Tables[2].Rows.Count > 0)
			{
				//Check ChangeId returned
				if (result.Tables[3].Rows.Count > 0)
				{
					var inserts = result.Tables[0].ToList<InternalTransfer>();
					var updates = result.Tables[1].ToList<InternalTransfer>();
					var deletes = result.Tables[2].AsEnumerable().Select(row => int.Parse(row.Field<string>("RecordId"))).ToList();

					var totalItemsProcessed = 0;
					var returnedChangeId = result.Tables[3].Rows[0].Field<int>("MaxChangeId");

					if(inserts.Any())
					{
						foreach (var insert in inserts)
							insert.SyncSource = "Server";

						totalItemsProcessed += await _dataService.InsertLocalAsync(inserts);
					}

					if(updates.Any())
					{
						var localTable = await _dataService.GetLocalTableAsync<InternalTransfer>();
						foreach (var update in updates)
						{
							var stock = localTable.FirstOrDefault(s => s.Id == update.Id);
							if(stock != null)
								update.SyncId = stock.SyncId;
						}

						totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
					}

					if(deletes.Any())
					{
						var allItems = await _dataService.GetLocalTableAsync<InternalTransfer>();

						foreach (var id in deletes)
						{
							var itemToDelete = allItems.FirstOrDefault(s => s.Id == id);

							if(itemToDelete != null)
							{
								itemToDelete.SyncSource = "Server";
								totalItemsProcessed += await _dataService.RemoveLocalAsync(itemToDelete);
							}
						}
					}

					//Update local ChangeId
					await _syncState.Set("InternalTransfers", returnedChangeId);
				}
			}
		}
	}

	/// <summary>
	/// Pulls ShippingRecord changes, matching local rows by WhsShipId. Deletes arrive as full rows
	/// and are removed in one batch.
	/// </summary>
	private async Task ShippingRecord_SyncFromServer()
	{
		SqlParameter[] parameters =
		{
				new SqlParameter("@userId", DeviceManager.DeviceName),
				new SqlParameter("@changeId", _syncState.Get("ShippingRecords"))
		};

		DataSet? dataRecords = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ShippingRecords_Pull"), parameters);

		if (dataRecords != null && dataRecords.Tables.Count == 4)
		{
			if (dataRecords.Tables[0].Rows.Count > 0 || dataRecords.Tables[1].Rows.Count > 0 || dataRecords.Tables[2].Rows.Count > 0)
			{
				if (dataRecords.Tables[3].Rows.Count > 0)
				{
					List<ShippingRecord> inserts = dataRecords.Tables[0].ToList<ShippingRecord>();
					List<ShippingRecord> updates = dataRecords.Tables[1].ToList<ShippingRecord>();
					// Delete rows are mapped to full ShippingRecord objects, not parsed ids, so no
					// int.Parse step can fail here.
					List<ShippingRecord> deletes = dataRecords.Tables[2].ToList<ShippingRecord>();

					int totalItemsProcessed = 0;
					int returnedChangeId = dataRecords.Tables[3].Rows[0].Field<int>("MaxChangeId");

					// Inserts are passed on as returned, without setting SyncSource.
					if (inserts.Any())
						totalItemsProcessed += await _dataService.InsertLocalAsync(inserts);

					if (updates.Any())
					{
						var localTable = await _dataService.GetLocalTableAsync<ShippingRecord>();
						foreach (var update in updates)
						{
							var stock = localTable.FirstOrDefault(s => s.WhsShipId == update.WhsShipId);
							if (stock != null)
								update.SyncId = stock.SyncId;
						}

						totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
					}

					if (deletes.Any())
					{
						var localTable = await _dataService.GetLocalTableAsync<ShippingRecord>();
						foreach (var delete in deletes)
						{
							// Copying the local SyncId lets RemoveLocalAsync find the local
							// record. Deletes with no local match still go into the batch with
							// their loaded SyncId.
							var stock = localTable.FirstOrDefault(s => s.WhsShipId == delete.WhsShipId);
							if (stock != null)
								delete.SyncId = stock.SyncId;
						}

						// All deletes go in one call, unlike the per-item removals in the other
						// methods.
						totalItemsProcessed += await _dataService.RemoveLocalAsync(deletes);
					}

					//Update local ChangeId
					await _syncState.Set("ShippingRecords", returnedChangeId);
				}
			}
		}
	}

	/// <summary>
	/// Applies only updates for ShippingPlackard records. The server sends two tables: updates,
	/// then MaxChangeId.
	/// </summary>
	private async Task ShippingPlackard_SyncFromServer()
	{
		SqlParameter[] parameters =
		{
				new SqlParameter("@userId", DeviceManager.DeviceName),
				new SqlParameter("@changeId", _syncState.Get("ShippingPlackards"))
		};

		DataSet? dataRecords = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ShippingPlackards_Pull"), parameters);

		if (dataRecords != null && dataRecords.Tables.Count == 2)
		{
			// Both tables must have rows. When there are no updates, the change id is not advanced
			// even if the server returned one.
			if (dataRecords.Tables[0].Rows.Count > 0 && dataRecords.Tables[1].Rows.Count > 0)
			{
				List<ShippingPlackard> updates = dataRecords.Tables[0].ToList<ShippingPlackard>();

				int totalItemsProcessed = 0;
				// The change id is read from the second table, since this query has no insert or
				// delete tables.
				int returnedChangeId = dataRecords.Tables[1].Rows[0].Field<int>("MaxChangeId");

				if (updates.Any())
				{
					var localTable = await _dataService.GetLocalTableAsync<ShippingPlackard>();
					foreach (var update in updates)
					{
						// Placards are matched by Id, and the local SyncId is carried over so the
						// update lands on the existing record.
						var stock = localTable.FirstOrDefault(s => s.Id == update.Id);
						if (stock != null)
							update.SyncId = stock.SyncId;
					}

					totalItemsProcessed += await _dataService.UpdateLocalAsync(updates, shouldAddToQueue: false);
				}

				//Update local ChangeId
				await _syncState.Set("ShippingPlackards", returnedChangeId);
			}
		}
	}
}
