/*
 * Keeps local tables in step with the server and runs a timer-driven sync loop. Each inspection
 * pull sends the device name and the last stored change id, writes the returned rows locally, then
 * stores the new change id so the next pull passes the newer id. The reseed and prune checks gate
 * daily work on the device clock and on timestamps kept in Preferences. Stop, Resume and Dispose
 * share one cancellation source and timer, and GetSyncStatus rates health from the stored
 * LastSyncTime ticks.
 */
using System.Data;
using Android.OS;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services;

public partial class DataSyncService : IDataSyncService, IDisposable
{
    /// <summary>
    /// Preferences keys for the last time each reseed or the prune ran; a missing entry reads as
    /// DateTime.MinValue, which the checks below treat as never run.
    /// </summary>
    private static readonly string OrderSyncKey = "LastOrderSeed";
    private static readonly string TireOrderSyncKey = "LastTireOrderSeed";
    private static readonly string DailySyncKey = "LastDailySeed";
    private static readonly string PruneKey = "LastPrune";

    private async Task ExtinguisherCheckoff_SyncFromServer()
    {
       
        // The pull query gets the device name as @userId and the change id last stored for this
        // table as @changeId; the result must hold the changed rows in table 0 and a MaxChangeId
        // row in table 1.
        var SqlParams = new[]
            {    new SqlParameter("@userId", DeviceManager.DeviceName),
            new SqlParameter("@changeId", _syncState.Get("ExtinguisherCheckoff")) };

        var dataSet = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("ExtinguisherCheckoff_Pull"), SqlParams);

        // The change id only advances when both tables have rows, so a null dataset, an empty
        // result or any other table count leaves the stored id and local data untouched.
        if (dataSet != null && dataSet.Tables.Count == 2 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
        {

            var records = 0;
            // Field<int> throws if MaxChangeId is null, which ends the pull before the change id
            // is saved.
            var newChangeId = dataSet.Tables[1].Rows[0].Field<int>("MaxChangeId");

            var updates = dataSet.Tables[0].ToList<ExtinguisherCheckoff>();
            if (updates.Any())
            {
                var currentTable = await _dataService.GetLocalTableAsync<ExtinguisherCheckoff>();
                foreach (var rec in updates)
                {
                    // A match copies the local row's SyncId onto the incoming record; unmatched
                    // records keep the SyncId they were mapped with. The search is linear for each
                    // incoming record.
                    var existing = currentTable.FirstOrDefault(s => s.Id == rec.Id);
                    if (existing != null)
                    {
                        rec.SyncId = existing.SyncId;
                    }
                }
                records += await _dataService.UpdateLocalAsync(updates);
            }
            // Saved only after UpdateLocalAsync finishes, so if the local write throws, the same
            // change id is sent again on the next pull.
            await _syncState.Set("ExtinguisherCheckoff", newChangeId);

        }
    }

    /// <summary>
    /// Same pull flow as ExtinguisherCheckoff_SyncFromServer, for completed extinguisher
    /// inspections under their own change id key.
    /// </summary>
    private async Task CompletedExtinguisherInspection_SyncFromServer()
    {

        var SqlParams = new[]
            {    new SqlParameter("@userId", DeviceManager.DeviceName),
            new SqlParameter("@changeId", _syncState.Get("CompletedExtinguisherInspection")) };

        var dataSet = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("CompletedExtinguisherInspection_Pull"), SqlParams);

        if (dataSet != null && dataSet.Tables.Count == 2 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
        {

            var records = 0;
            var newChangeId = dataSet.Tables[1].Rows[0].Field<int>("MaxChangeId");

            var updates = dataSet.Tables[0].ToList<CompletedExtinguisherInspection>();
            if (updates.Any())
            {
                var currentTable = await _dataService.GetLocalTableAsync<CompletedExtinguisherInspection>();
                foreach (var rec in updates)
                {
                    var existing = currentTable.FirstOrDefault(s => s.Id == rec.Id);
                    if (existing != null)
                    {
                        rec.SyncId = existing.SyncId;
                    }
                }
                records += await _dataService.UpdateLocalAsync(updates);
            }
            await _syncState.Set("CompletedExtinguisherInspection", newChangeId);

        }
    }

    /// <summary>
    /// Same pull flow again, for warehouse inspections.
    /// </summary>
    private async Task WarehouseInspection_SyncFromServer()
    {

        var SqlParams = new[]
            {    new SqlParameter("@userId", DeviceManager.DeviceName),
            new SqlParameter("@changeId", _syncState.Get("WarehouseInspection")) };

        var dataSet = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("WarehouseInspection_Pull"), SqlParams);

        if (dataSet != null && dataSet.Tables.Count == 2 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
        {

            var records = 0;
            var newChangeId = dataSet.Tables[1].Rows[0].Field<int>("MaxChangeId");

            var updates = dataSet.Tables[0].ToList<WarehouseInspection>();
            if (updates.Any())
            {
                var currentTable = await _dataService.GetLocalTableAsync<WarehouseInspection>();
                foreach (var rec in updates)
                {
                    var existing = currentTable.FirstOrDefault(s => s.Id == rec.Id);
                    if (existing != null)
                    {
                        rec.SyncId = existing.SyncId;
                    }
                }
                records += await _dataService.UpdateLocalAsync(updates);
            }
            await _syncState.Set("WarehouseInspection", newChangeId);

        }
    }

    /// <summary>
    /// Same pull flow again, for warehouse inspection checkoffs.
    /// </summary>
    private async Task WarehouseInspectionCheckoff_SyncFromServer()
    {

        var SqlParams = new[]
            {    new SqlParameter("@userId", DeviceManager.DeviceName),
            new SqlParameter("@changeId", _syncState.Get("WarehouseInspectionCheckoff")) };

        var dataSet = await SqlDataProvider.ExecutePullQueryAsync(SqlQueryProvider.GetQuery("WarehouseInspectionCheckoff_Pull"), SqlParams);

        if (dataSet != null && dataSet.Tables.Count == 2 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[1].Rows.Count > 0)
        {

            var records = 0;
            var newChangeId = dataSet.Tables[1].Rows[0].Field<int>("MaxChangeId");

            var updates = dataSet.Tables[0].ToList<WarehouseInspectionCheckoff>();
            if (updates.Any())
            {
                var currentTable = await _dataService.GetLocalTableAsync<WarehouseInspectionCheckoff>();
                foreach (var rec in updates)
                {
                    var existing = currentTable.FirstOrDefault(s => s.Id == rec.Id);
                    if (existing != null)
                    {
                        rec.SyncId = existing.SyncId;
                    }
                }
                records += await _dataService.UpdateLocalAsync(updates);
            }
            await _syncState.Set("WarehouseInspectionCheckoff", newChangeId);

        }
    }

    /// <summary>
    /// True from 8:58 on the device clock when OrderSyncKey is missing or holds an earlier date: at
    /// 8:50 it is false regardless; at 9:10 with a stored 15:00 yesterday it is true, and with a
    /// stored 9:05 today it is false.
    /// </summary>
    private bool ShouldReseedOrderTables()
    {
        var now = DateTime.Now;
        var noonEst = DateTime.Today.AddHours(8).AddMinutes(58);
        if (now < noonEst) return false;

        var last = Preferences.Get(OrderSyncKey, DateTime.MinValue);
        if (last == DateTime.MinValue) return true;

        return last.Date < now.Date; // Only reseed if not done for today
    }
    private bool ShouldReseedDailyTables()
    {
        var now = DateTime.Now;
        // The daily gate opens at 7:59; comparing the stored time with midnight today gives the
        // same result as the date comparison in the order checks.
        var noonEst = DateTime.Today.AddHours(7).AddMinutes(59);
        if (now < noonEst) return false;

        var last = Preferences.Get(DailySyncKey, DateTime.MinValue);
        if (last == DateTime.MinValue) return true;

        return last < DateTime.Today;
    }

    /// <summary>
    /// Same 8:58 gate as the order check, but tracked under TireOrderSyncKey so tire seeding keeps
    /// its own daily record.
    /// </summary>
    private bool ShouldSeedTireOrderTables()
    {
        var now = DateTime.Now;
        var noonEst = DateTime.Today.AddHours(8).AddMinutes(58);
        if (now < noonEst) return false;

        var last = Preferences.Get(TireOrderSyncKey, DateTime.MinValue);
        if (last == DateTime.MinValue) return true;

        return last.Date < now.Date; // Only reseed if not done for today
    }

    /// <summary>
    /// No time-of-day gate: true when PruneKey is missing or holds a date before today.
    /// </summary>
    private bool ShouldPrune()
    {
        var last = Preferences.Get(PruneKey, DateTime.MinValue);
        if (last == DateTime.MinValue) return true;

        return last.Date < DateTime.Today;
    }

    public void Stop()
    {
        // Cancelling signals running work to stop; Resume later creates a fresh source, since a
        // cancelled one cannot be reset.
        _cts?.Cancel();
        _syncTimer?.Dispose();
        WriteToLog($"Sync Timer Stopped @ {DateTime.Now.ToString("MM dd, yyyy hh:mm:ss tt")}");
    }

    public void Resume()
    {

        try
        {
            // While the stored timer task is still running, Resume only logs and leaves the
            // current timer and token in place.
            if (_timerTask != null && !_timerTask.IsCompleted)
            {              
                WriteToLog($"Sync timer could not be resumed | Timer Task: {(_timerTask == null ? "Null" : "_timerTask")} | Task Complete: {(_timerTask == null ? "Null" : _timerTask.IsCompleted.ToString())}");
            }
            else
            {
                _cts = new CancellationTokenSource();
                // A due time of zero fires OnTimerTick at once, then every 10 seconds on a
                // thread-pool thread.
                _syncTimer = new System.Threading.Timer(OnTimerTick, null, TimeSpan.Zero, TimeSpan.FromSeconds(10));

                WriteToLog($"Sync Timer Resumed @ {DateTime.Now.ToString("MM dd, yyyy hh:mm:ss tt")}");

            }
        }
        catch (Exception ex)
        {
            WriteToLog($"Timer resume error: {ex}");
        }
    }

    public void Dispose()
    {
        _cts?.Cancel();
        _syncTimer?.Dispose();
    }
    public async Task ForceReseedOrderTablesAsync()
    {
        // The four order tables are emptied first, so the reseed starts from empty tables.
        await _dataService.ClearLocalTableAsync<DailyStockOrder>();
        await _dataService.ClearLocalTableAsync<StockOrderCheckoff>();
        await _dataService.ClearLocalTableAsync<ZoneCompleteCheckoff>();
        await _dataService.ClearLocalTableAsync<PackingCompleteCheckoff>();
        await ReseedOrderTablesAsync(false);
    }

    public async Task<bool> VerifyStockOrderTables()
    {
        // Server rows are selected by today's date formatted as yyyyMMdd, while the whole local
        // table is read for comparison.
        var serverStock = await SqlDataProvider.GetListFromQueryStringAsync<TireStockOrderCheckoff>("SELECT * FROM tireStockOrderCheckoff WHERE pickDate = @pickDate;", "Warehouse", new SqlParameter("@pickDate", DateTime.Today.ToString("yyyyMMdd")));
        var localStock = await _dataService.GetLocalTableAsync<TireStockOrderCheckoff>();

        if (serverStock.Count != localStock.Count)
            return false;

        // ToDictionary throws on duplicate local Ids; with equal counts, every server Id must
        // exist locally, so server Ids 1,2,3 against local 1,2,4 gives false.
        var localLookup = localStock.ToDictionary(x => x.Id);
        return serverStock.All(x => localLookup.ContainsKey(x.Id));
    }


    public async Task ForceReseedDailyTablesAsync()
    {
        await ReseedDailyTablesAsync();
    }

    /// <summary>
    /// Appends one line to a file in the public Documents folder; any exception is swallowed, so
    /// logging never fails the caller.
    /// </summary>
    private async Task WriteToLog(string message)
    {
        try
        {
            var folder = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments);
            var filepath = new Java.IO.File(folder, fileName);
            await File.AppendAllTextAsync(filepath.AbsolutePath, message + System.Environment.NewLine);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Record structs give value equality over all fields, so these keys can be compared directly
    /// or used as dictionary keys.
    /// </summary>
    public readonly record struct RequestKey(
        string Employee,
        DateOnly RequestDate,
        string Store,
        string Linecode,
        string PartNumber
    );

    public readonly record struct CoreDefectItemKey(
        int SkidId,
        string PartNumber
    );

    public SyncStatus GetSyncStatus()
    {
        // LastSyncTime is stored as DateTime ticks; zero means nothing is stored and reports
        // Offline.
        var lastSyncTicks = Preferences.Get("LastSyncTime", 0L);
        if (lastSyncTicks == 0)
            return SyncStatus.Offline;

        var lastSyncTime = new DateTime(lastSyncTicks);
        var delta = DateTime.Now - lastSyncTime;

        // Under 15 seconds is Healthy, 15 to under 30 is Delayed, and anything older is Offline; a
        // sync 20 seconds ago gives Delayed.
        if (delta < TimeSpan.FromSeconds(15))
            return SyncStatus.Healthy;

        if (delta < TimeSpan.FromSeconds(30))
            return SyncStatus.Delayed;

        return SyncStatus.Offline;
    }
}
