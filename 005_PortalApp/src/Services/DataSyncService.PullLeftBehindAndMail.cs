/*
 * Pulls incremental server changes into local tables for seven record types, each tracked by its
 * own change id in _syncState. Every method sends the device name and the last stored change id to
 * a named pull query. It expects a DataSet of insert rows, update rows, sometimes delete rows, and
 * a final table holding MaxChangeId. It applies those rows locally, copying SyncId from matching
 * local rows so updates and removals hit existing records. Only after all local writes have
 * finished does it store MaxChangeId, so the next pull starts from there.
 */
using System.Data;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using Microsoft.Data.SqlClient;
using PortalApp.Models;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
    #region ExpressLeftBehind
    /// <summary>
    /// Applies server inserts, updates and deletes to the local ExpressLeftBehind table, matching
    /// existing rows by ShipId. For example, if the stored id is 40 and the server returns 2
    /// inserts, 1 update, 0 deletes and MaxChangeId 45, it inserts 2 rows, updates 1, and stores
    /// 45.
    /// </summary>
    private async Task ExpressLeftBehind_SyncFromServer()
    {
        // The device name identifies this client to the query, and the change id marks how far
        // earlier pulls have got.
        SqlParameter[] paras =
        [
            new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("ExpressLeftBehind"))
        ];

        // The DataSet is expected as four tables: inserts, updates, deletes, then a single row
        // holding MaxChangeId.
        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ExpressLeftBehind_Pull"), paras);

        // Because && binds tighter than ||, this returns when ds is null, when the table count is
        // not four, when all three change tables are empty together, or when the MaxChangeId table
        // is empty. Each of those cases leaves the stored change id unchanged.
        if (ds == null || ds.Tables.Count != 4 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 &&
            ds.Tables[2].Rows.Count == 0 || ds.Tables[3].Rows.Count == 0) return;
        // ToList maps each DataRow onto the model, so the query's column names must match the
        // model's properties.
        List<ExpressLeftBehind> inserts = ds.Tables[0].ToList<ExpressLeftBehind>();
        List<ExpressLeftBehind> updates = ds.Tables[1].ToList<ExpressLeftBehind>();
        List<ExpressLeftBehind> deletes = ds.Tables[2].ToList<ExpressLeftBehind>();

        int result = 0;
        // Field<int> throws if MaxChangeId is DBNull or not an int, and the change id is then not
        // advanced.
        int newChangeId = ds.Tables[3].Rows[0].Field<int>("MaxChangeId");

        // Inserted rows go in as the server sent them, with no lookup against local data.
        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            // The whole local table is loaded once and searched in memory for each update, which
            // costs updates times local rows comparisons.
            List<ExpressLeftBehind> allItems = await _dataService.GetLocalTableAsync<ExpressLeftBehind>();
            foreach (ExpressLeftBehind? rec in updates)
            {
                ExpressLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                // Copying the local SyncId lets UpdateLocalAsync address the existing local row.
                // An update with no local match keeps the SyncId it was read with.
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        if (deletes.Any())
        {
            // The local table is read again here, so it reflects any rows the update step just
            // wrote.
            List<ExpressLeftBehind> allItems = await _dataService.GetLocalTableAsync<ExpressLeftBehind>();
            foreach (ExpressLeftBehind? rec in deletes)
            {
                ExpressLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                // The local SyncId is copied for the same reason as for updates, so
                // RemoveLocalAsync deletes the right local rows.
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.RemoveLocalAsync(deletes);
        }

        int totalChanges = updates.Count + inserts.Count + deletes.Count;
        // Any exception in the local writes above means this line never runs, so the next pull
        // asks again from the old change id.
        await _syncState.Set("ExpressLeftBehind", newChangeId);

    }
    #endregion

    #region StockLeftBehind
    /// <summary>
    /// Applies StockLeftBehind changes with the same four-table layout, ShipId matching and
    /// change-id handling as ExpressLeftBehind, under its own key.
    /// </summary>
    private async Task StockLeftBehind_SyncFromServer()
    {
        SqlParameter[] paras =
        [
                    new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("StockLeftBehind"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("StockLeftBehind_Pull"), paras);

        // It returns early on the same conditions as the ExpressLeftBehind guard.
        if (ds == null || ds.Tables.Count != 4 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 &&
            ds.Tables[2].Rows.Count == 0 || ds.Tables[3].Rows.Count == 0) return;
        List<StockLeftBehind> inserts = ds.Tables[0].ToList<StockLeftBehind>();
        List<StockLeftBehind> updates = ds.Tables[1].ToList<StockLeftBehind>();
        List<StockLeftBehind> deletes = ds.Tables[2].ToList<StockLeftBehind>();

        int result = 0;
        int newChangeId = ds.Tables[3].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            // Updates get their SyncId from local rows with the same ShipId.
            List<StockLeftBehind> allItems = await _dataService.GetLocalTableAsync<StockLeftBehind>();
            foreach (StockLeftBehind? rec in updates)
            {
                StockLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        if (deletes.Any())
        {
            // Deletes are matched by ShipId before removal.
            List<StockLeftBehind> allItems = await _dataService.GetLocalTableAsync<StockLeftBehind>();
            foreach (StockLeftBehind? rec in deletes)
            {
                StockLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.RemoveLocalAsync(deletes);
        }

        int totalChanges = updates.Count + inserts.Count + deletes.Count;

        // The change id is stored only after every local write above has completed.
        await _syncState.Set("StockLeftBehind", newChangeId);
    }
    #endregion

    #region TiresLeftBehind
    /// <summary>
    /// Applies TiresLeftBehind changes with the same four-table layout and ShipId matching, under
    /// the key "TiresLeftBehind".
    /// </summary>
    private async Task TiresLeftBehind_SyncFromServer()
    {
        SqlParameter[] paras =
        [
                    new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("TiresLeftBehind"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TiresLeftBehind_Pull"), paras);

        // It returns early on the same conditions as the other four-table pulls.
        if (ds == null || ds.Tables.Count != 4 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 &&
            ds.Tables[2].Rows.Count == 0 || ds.Tables[3].Rows.Count == 0) return;
        List<TiresLeftBehind> inserts = ds.Tables[0].ToList<TiresLeftBehind>();
        List<TiresLeftBehind> updates = ds.Tables[1].ToList<TiresLeftBehind>();
        List<TiresLeftBehind> deletes = ds.Tables[2].ToList<TiresLeftBehind>();

        int result = 0;
        int newChangeId = ds.Tables[3].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            List<TiresLeftBehind> allItems = await _dataService.GetLocalTableAsync<TiresLeftBehind>();
            foreach (TiresLeftBehind? rec in updates)
            {
                TiresLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        if (deletes.Any())
        {
            // Deletes are matched by ShipId before removal.
            List<TiresLeftBehind> allItems = await _dataService.GetLocalTableAsync<TiresLeftBehind>();
            foreach (TiresLeftBehind? rec in deletes)
            {
                TiresLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.RemoveLocalAsync(deletes);
        }

        int totalChanges = updates.Count + inserts.Count + deletes.Count;

        // The change id is stored only after the local writes succeed.
        await _syncState.Set("TiresLeftBehind", newChangeId);
    }
    #endregion

    #region TwLeftBehind
    /// <summary>
    /// Handles a three-table result with inserts, updates and MaxChangeId, so no local rows are
    /// deleted here. The state key is spelled "TWLeftBehind", while the query name is
    /// "TwLeftBehind_Pull", so both spellings must be kept as they are.
    /// </summary>
    private async Task TwLeftBehind_SyncFromServer()
    {
        SqlParameter[] paras =
        [
                    new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("TWLeftBehind"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("TwLeftBehind_Pull"), paras);

        // It returns when the result is not exactly three tables, when both change tables are
        // empty, or when the MaxChangeId table is empty.
        if (ds == null || ds.Tables.Count != 3 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 ||
            ds.Tables[2].Rows.Count == 0) return;
        List<TWLeftBehind> inserts = ds.Tables[0].ToList<TWLeftBehind>();
        List<TWLeftBehind> updates = ds.Tables[1].ToList<TWLeftBehind>();

        int result = 0;
        // With no delete table, MaxChangeId sits in the third table.
        int newChangeId = ds.Tables[2].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            List<TWLeftBehind> allItems = await _dataService.GetLocalTableAsync<TWLeftBehind>();
            foreach (TWLeftBehind? rec in updates)
            {
                // Updates are matched to local rows by ShipId.
                TWLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        int totalChanges = updates.Count + inserts.Count;

        await _syncState.Set("TWLeftBehind", newChangeId);
    }
    #endregion

    #region NapaLeftBehind
    /// <summary>
    /// Applies NapaLeftBehind inserts and updates from a three-table result, matching updates by
    /// ShipId.
    /// </summary>
    private async Task NapaLeftBehind_SyncFromServer()
    {
        SqlParameter[] paras =
        [
                    new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("NapaLeftBehind"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("NapaLeftBehind_Pull"), paras);

        // It returns early on the same conditions as the TwLeftBehind pull.
        if (ds == null || ds.Tables.Count != 3 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 ||
            ds.Tables[2].Rows.Count == 0) return;
        List<NapaLeftBehind> inserts = ds.Tables[0].ToList<NapaLeftBehind>();
        List<NapaLeftBehind> updates = ds.Tables[1].ToList<NapaLeftBehind>();

        int result = 0;
        int newChangeId = ds.Tables[2].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            List<NapaLeftBehind> allItems = await _dataService.GetLocalTableAsync<NapaLeftBehind>();
            foreach (NapaLeftBehind? rec in updates)
            {
                NapaLeftBehind? matchRec = allItems.FirstOrDefault(s => s.ShipId == rec.ShipId);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        int totalChanges = updates.Count + inserts.Count;

        // The change id is stored only after the local writes succeed.
        await _syncState.Set("NapaLeftBehind", newChangeId);
    }
    #endregion

    #region ExpressProductivity
    /// <summary>
    /// Applies ExpressProductivity inserts and updates from a three-table result. Unlike the
    /// left-behind tables, it matches rows on Id rather than ShipId.
    /// </summary>
    private async Task ExpressProductivity_SyncFromServer()
    {
        SqlParameter[] paras =
        [
                    new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("ExpressProductivity"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ExpressProductivity_Pull"), paras);

        if (ds == null || ds.Tables.Count != 3 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 ||
            ds.Tables[2].Rows.Count == 0) return;
        List<ExpressProductivity> inserts = ds.Tables[0].ToList<ExpressProductivity>();
        List<ExpressProductivity> updates = ds.Tables[1].ToList<ExpressProductivity>();

        int result = 0;
        int newChangeId = ds.Tables[2].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any()) result += await _dataService.InsertLocalAsync(inserts);
        if (updates.Any())
        {
            List<ExpressProductivity> allItems = await _dataService.GetLocalTableAsync<ExpressProductivity>();
            foreach (ExpressProductivity? rec in updates)
            {
                // Here Id is the matching key, so a server row whose Id is not in the local table
                // keeps its own SyncId.
                ExpressProductivity? matchRec = allItems.FirstOrDefault(s => s.Id == rec.Id);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        int totalChanges = updates.Count + inserts.Count;

        await _syncState.Set("ExpressProductivity", newChangeId);
    }
    #endregion

    #region MailPouch
    /// <summary>
    /// Applies MailPouch changes from a four-table result. Inserted and removed rows are tagged
    /// with SyncSource "Server", and deletes arrive as record ids rather than full rows.
    /// </summary>
    private async Task MailPouch_SyncFromServer()
    {
        SqlParameter[] paras =
        [
            new ("@userId", DeviceManager.DeviceName),
            new ("@changeId", _syncState.Get("MailPouch"))
        ];

        DataSet? ds = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("MailPouch_Pull"), paras);

        // It returns early on the same conditions as the other four-table pulls.
        if (ds == null || ds.Tables.Count != 4 || ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 && ds.Tables[2].Rows.Count == 0 ||
            ds.Tables[3].Rows.Count == 0) return;
        List<MailPouch> inserts = ds.Tables[0].ToList<MailPouch>();
        List<MailPouch> updates = ds.Tables[1].ToList<MailPouch>();
        // Each delete row carries RecordId as a string and is parsed to an int. A null or
        // non-numeric value makes int.Parse throw before any local write, leaving the change id
        // where it was.
        List<int> deletes = ds.Tables[2].AsEnumerable().Select(row => int.Parse(row.Field<string>("RecordId")!)).ToList();

        int result = 0;
        int newChangeId = ds.Tables[3].Rows[0].Field<int>("MaxChangeId");

        if (inserts.Any())
        {
            // Inserted rows are marked as coming from the server before they are written.
            foreach (MailPouch rec in inserts) rec.SyncSource = "Server";
            result += await _dataService.InsertLocalAsync(inserts);
        }
        if (updates.Any())
        {
            List<MailPouch> allItems = await _dataService.GetLocalTableAsync<MailPouch>();
            foreach (MailPouch? rec in updates)
            {
                // Updates are matched on Id to pick up the local SyncId.
                MailPouch? matchRec = allItems.FirstOrDefault(s => s.Id == rec.Id);
                if (matchRec!= null) rec.SyncId = matchRec.SyncId;
            }
            result += await _dataService.UpdateLocalAsync(updates, false);
        }
        if (deletes.Any())
        {
            List<MailPouch> allItems = await _dataService.GetLocalTableAsync<MailPouch>();
            // Each id is looked up in the local table, and ids with no local row are skipped.
            foreach (var id in deletes)
            {
                MailPouch? rec = allItems.FirstOrDefault(s => s.Id == id);
                if (rec != null)
                {
                    // The local row itself is tagged with SyncSource "Server" and removed one at a
                    // time, instead of in a single batch call.
                    rec.SyncSource = "Server";
                    result += await _dataService.RemoveLocalAsync(rec);
                }
            }
        }

        // deletes.Count counts the requested ids, including any that had no local row.
        int totalChanges = updates.Count + inserts.Count + deletes.Count;

        // The change id is stored only after all inserts, updates and removals have finished.
        await _syncState.Set("MailPouch", newChangeId);
    }
    #endregion
}
