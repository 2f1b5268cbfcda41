/*
 * Fills the device's local tables from SQL Server and then starts the background sync loop. Each
 * Initialize method reads a local table through _dataService. When the rows it needs are missing,
 * it fetches them with SqlDataProvider over a named connection ("Payroll" or "WarehouseProd") and
 * stores the result locally. The monthly and daily tables use a server query that returns the
 * current period's rows, creating them first if needed. Start runs the online startup steps once,
 * guarded by _started, then creates a timer that calls SyncData every 10 seconds and hooks app
 * stop and resume; a cancellation through _cts ends Start before the timer exists.
 */
using System.Diagnostics;
using System.Threading;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using Microsoft.Data.SqlClient;
using System.Linq.Expressions;
using Microsoft.Maui.Controls;

namespace PortalApp.Services;
public partial class DataSyncService : IDataSyncService, IDisposable
{
    #region Silent Inits
    /// <summary>
    /// Keeps the transfer-from and transfer-to lists in step with the server by row count only. An
    /// empty local table is filled, and a non-empty one is replaced as a whole when the server
    /// count differs, so a server edit that keeps the count the same leaves the local rows as they
    /// are.
    /// </summary>
    private async Task InitializeTransferStores()
    {
        var localTransferFroms = await _dataService.GetLocalTableAsync<WhsTransferFrom>();
        // On an empty local table the server rows are inserted only if the query returned any, so
        // an empty server table leaves the local table empty and the next call queries again.
        if (!localTransferFroms.Any())
        {
            localTransferFroms = await SqlDataProvider.GetListFromQueryStringAsync<WhsTransferFrom>("USE warehouse; SELECT * FROM whsTransferFroms ORDER BY id", "Payroll");
            if (localTransferFroms.Any())
                await _dataService.InsertLocalAsync(localTransferFroms);
        }
        else
        {
            var serverTransferFroms = await SqlDataProvider.GetListFromQueryStringAsync<WhsTransferFrom>("USE warehouse; SELECT * FROM whsTransferFroms ORDER BY id", "Payroll");
            // Example: 5 local rows and 6 on the server removes the 5 and inserts the 6, while 5
            // and 5 does nothing even if values differ. Removing first keeps the old rows from
            // sitting beside the new ones.
            if (serverTransferFroms.Count != localTransferFroms.Count)
            {
                await _dataService.RemoveLocalAsync(localTransferFroms);
                await _dataService.InsertLocalAsync(serverTransferFroms);
            }
        }


        // Same count-based refresh as above, applied to the transfer-to table with its own query.
        var localTransferTos = await _dataService.GetLocalTableAsync<WhsTransferTo>();
        if (!localTransferTos.Any())
        {
            localTransferTos = await SqlDataProvider.GetListFromQueryStringAsync<WhsTransferTo>("USE warehouse; SELECT * FROM whsTransferTos ORDER BY id", "Payroll");
            if (localTransferTos.Any())
                await _dataService.InsertLocalAsync(localTransferTos);
        }
        else
        {
            var serverTransferTos = await SqlDataProvider.GetListFromQueryStringAsync<WhsTransferTo>("USE warehouse; SELECT * FROM whsTransferTos ORDER BY id", "Payroll");
            if (localTransferTos.Count != serverTransferTos.Count)
            {
                await _dataService.RemoveLocalAsync(localTransferTos);
                await _dataService.InsertLocalAsync(serverTransferTos);
            }
        }

    }

    /// <summary>
    /// Seeds lift numbers once. After the local table holds any row the server is not asked again
    /// here, so later server changes do not reach the device through this method.
    /// </summary>
    private async Task InitializeLiftNumbers()
    {
        var liftNumbers = await _dataService.GetLocalTableAsync<WarehouseLiftNumber>();
        if (!liftNumbers.Any())
        {
            liftNumbers = await SqlDataProvider.GetListFromQueryStringAsync<WarehouseLiftNumber>("USE warehouse; SELECT * FROM whsLiftNumbers ORDER BY id", "Payroll");
            if (liftNumbers.Any())
                await _dataService.InsertLocalAsync(liftNumbers);
        }
    }

    /// <summary>
    /// Same seed-once rule as lift numbers, but the SQL text comes from SqlQueryProvider under the
    /// key "WarehouseTablet" instead of an inline string.
    /// </summary>
    private async Task InitializeWarehouseTablets()
    {
        var tablets = await _dataService.GetLocalTableAsync<WarehouseTablet>();

        if (!tablets.Any())
        {
            var sql = SqlQueryProvider.GetQuery("WarehouseTablet");

            tablets = await SqlDataProvider
                .GetListFromQueryStringAsync<WarehouseTablet>(sql, "Payroll");

            if (tablets.Any())
                await _dataService.InsertLocalAsync(tablets);
        }
    }


    /// <summary>
    /// Makes sure the device holds this month's extinguisher inspection header and its
    /// per-extinguisher checkoff rows. Each set is checked locally first, and only a missing set
    /// triggers a server query that returns the existing rows or creates them.
    /// </summary>
    private async Task InitializeExtinguisherInspections()
    {
        // A header counts as current when its StartDate falls in the device's current year and
        // month; only the first match is used.
        var locals = await _dataService.GetLocalTableAsync<CompletedExtinguisherInspection>(c => c.StartDate.Date.Year == DateTime.Today.Year && c.StartDate.Date.Month == DateTime.Today.Month);
        var local = locals.FirstOrDefault();
        if (local == null) //doesnt exist locally, lookup server and save locally
        {
            // The server picks the month by its own clock through GETDATE(). If a header for that
            // month exists it is returned; otherwise one is inserted with today's date,
            // issueReported and completed set to 0 and no completion data, and OUTPUT INSERTED.*
            // returns it. Either branch yields the month's row or rows.
            var remotes = await SqlDataProvider.GetListFromQueryStringAsync<CompletedExtinguisherInspection>(@"
                    IF EXISTS (
                        SELECT 1
                        FROM completedExtinguisherInspections
                        WHERE YEAR(startDate) = YEAR(GETDATE())
                          AND MONTH(startDate) = MONTH(GETDATE())
                    )
                    BEGIN
                        SELECT *
                        FROM completedExtinguisherInspections
                        WHERE YEAR(startDate) = YEAR(GETDATE())
                          AND MONTH(startDate) = MONTH(GETDATE());
                    END
                    ELSE
                    BEGIN
                        INSERT INTO completedExtinguisherInspections
                            (startDate, issueReported, completed, completionDate, inspectedBy)
                        OUTPUT INSERTED.*
                        VALUES (CAST(GETDATE() AS DATE), 0, 0, NULL, NULL);
                    END
                ", "WarehouseProd");
            // First throws InvalidOperationException if the query returned no rows; when the
            // server already holds several rows for the month, only the first is kept locally.
            local = remotes.First();

            await _dataService.InsertLocalAsync(local); //save locally
        }

        var checkoffs = await _dataService.GetLocalTableAsync<ExtinguisherCheckoff>(c => c.InspectionDate.Date.Year == DateTime.Today.Date.Year && c.InspectionDate.Date.Month == DateTime.Today.Date.Month);
        // Checkoffs are matched by InspectionDate in the current month. The server query bounds
        // the month as a half-open range: for any day, @StartOfMonth is the 1st of that month and
        // @NextMonth the 1st of the next, so >= start and < next covers the whole month. If none
        // exist, one row per active extinguisher is inserted, dated the 1st, with location taken
        // from its floor and inspected set to 0, and NOT EXISTS skips any pair already there.
        if (!checkoffs.Any())
        {
            //ensure local is in sync with server, populate if it exists remote from past, otherwise return complete list and add to local
            checkoffs = await SqlDataProvider.GetListFromQueryStringAsync<ExtinguisherCheckoff>(@"
                    DECLARE @StartOfMonth DATE = DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1);
                    DECLARE @NextMonth DATE = DATEADD(MONTH, 1, @StartOfMonth);

                    IF EXISTS (
                        SELECT 1
                        FROM whsExtinguisherCheckoffs
                        WHERE inspectionDate >= @StartOfMonth
                          AND inspectionDate < @NextMonth
                    )
                    BEGIN
                        SELECT *
                        FROM whsExtinguisherCheckoffs
                        WHERE inspectionDate >= @StartOfMonth
                          AND inspectionDate < @NextMonth;
                    END
                    ELSE
                    BEGIN
                        INSERT INTO dbo.whsExtinguisherCheckoffs 
                            (inspectionDate, extinguisherId, [location], inspected)
                        OUTPUT INSERTED.*
                        SELECT 
                            @StartOfMonth,
                            e.extinguisherId,
                            e.[floor],
                            0
                        FROM whsExtinguishers e
                        WHERE e.isActive = 1
                        AND NOT EXISTS (
                            SELECT 1
                            FROM whsExtinguisherCheckoffs c
                            WHERE c.inspectionDate = @StartOfMonth
                              AND c.extinguisherId = e.extinguisherId
                              AND c.[location] = e.[floor]
                        );
                    END
                ", "WarehouseProd");

            // The rows from either server branch are stored as one batch.
            await _dataService.InsertLocalAsync(checkoffs);
        }

    }

    /// <summary>
    /// Seeds inspection zones and descriptions, then ensures the current month has a checkoff
    /// header, one inspection row per zone and description pair, the safety item checkoffs and a
    /// completed-safety row, each fetched only when missing locally.
    /// </summary>
    private async Task InitializeWarehouseInspectionTables()
    {

        var zones = await _dataService.GetLocalTableAsync<InspectionZone>();
        // Zones and descriptions are fetched once, and whatever the server returns, even an empty
        // list, is passed to InsertLocalAsync.
        if (!zones.Any())
        {
            zones = await SqlDataProvider.GetListFromQueryStringAsync<InspectionZone>("SELECT * FROM whsInspectionZones", "WarehouseProd");
            await _dataService.InsertLocalAsync(zones);
        }
        var descriptions = await _dataService.GetLocalTableAsync<InspectionDescription>();
        if (!descriptions.Any())
        {
            descriptions = await SqlDataProvider.GetListFromQueryStringAsync<InspectionDescription>("SELECT * FROM whsInspectionDescriptions", "WarehouseProd");
            await _dataService.InsertLocalAsync(descriptions);
        }


        // The header is matched on its InspectionMonth and InspectionYear columns rather than on a
        // date.
        var locals = await _dataService.GetLocalTableAsync<WarehouseInspectionCheckoff>(i => i.InspectionMonth == DateTime.Today.Month && i.InspectionYear == DateTime.Today.Year);
        var local = locals.FirstOrDefault();
        if (local == null) //doesnt exist locally, lookup server and save locally
        {
            // TOP(1) returns a single header even if the server holds more than one for the month.
            // The ELSE branch inserts one with the warehouse and office sign-offs set to 0 and
            // their dates and employees left null.
            var remotes = await SqlDataProvider.GetListFromQueryStringAsync<WarehouseInspectionCheckoff>(@"
                    IF EXISTS (
	                    SELECT 1
	                    FROM whsInspectionCheckoffs
	                    WHERE inspectionYear = YEAR(GETDATE()) 
		                    AND inspectionMonth = MONTH(GETDATE())
                    )
                    BEGIN
	                    SELECT TOP(1) *
	                    FROM whsInspectionCheckoffs
	                    WHERE inspectionYear = YEAR(GETDATE()) 
		                    AND inspectionMonth = MONTH(GETDATE());
                    END
                    ELSE
                    BEGIN
	                    INSERT INTO whsInspectionCheckoffs(inspectionMonth, inspectionYear, issueReported, warehouseComplete, warehouseDate, warehouseEmployee, officeComplete, officeDate, officeEmployee)
	                    OUTPUT INSERTED.*
	                    SELECT 
		                    MONTH(GETDATE()),
		                    YEAR(GETDATE()),
		                    0, 
                            0, NULL, NULL,
                            0, NULL, NULL;
                    END
                ", "WarehouseProd");
            // As with the extinguisher header, First throws if the server returned nothing.
            local = remotes.First();

            await _dataService.InsertLocalAsync(local); //save locally
        }


        var existingInspections = await _dataService.GetLocalTableAsync<WarehouseInspection>(i => i.InspectionDate.Month == DateTime.Today.Month && i.InspectionDate.Year == DateTime.Today.Year);
        if (!existingInspections.Any())
        {
            // New rows come from the zone and description join on d.zoneId = z.id, so each
            // description yields one row for its own zone. For example, 3 zones with 4
            // descriptions each give 12 rows, all dated the 1st of the month with okay and issue
            // set to 0. A zone with no descriptions gets no row. Existing rows come back ordered
            // by zoneId then descriptionId.
            existingInspections = await SqlDataProvider.GetListFromQueryStringAsync<WarehouseInspection>(@"
                    DECLARE @inspectDate DATE = DATEFROMPARTS(YEAR(GETDATE()), MONTH(GETDATE()), 1);

                    IF EXISTS (
	                    SELECT 1 
	                    FROM whsInspections 
	                    WHERE YEAR(inspectionDate) = YEAR(GETDATE()) 
		                    AND MONTH(inspectionDate) = MONTH(GETDATE())
                    )
                    BEGIN
	                    SELECT *
	                    FROM whsInspections 
	                    WHERE YEAR(inspectionDate) = YEAR(GETDATE()) 
		                    AND MONTH(inspectionDate) = MONTH(GETDATE())
	                    ORDER BY zoneId, descriptionId;
                    END
                    ELSE
                    BEGIN
	                    INSERT INTO whsInspections(zoneId, descriptionId, inspectionDate, inspectionOkay, inspectionIssue, inspectionComment, issueHazardClass, issueResolveDate)
	                    OUTPUT INSERTED.*
	                    SELECT 
		                    z.id,
		                    d.id,
		                    @inspectDate AS inspectionDate,
		                    0 AS inspectionOkay,
		                    0 AS inspectionIssue,
		                    NULL AS inspectionComment,
		                    NULL AS issueHazardClass,
		                    NULL AS issueResolveDate
	                    FROM whsInspectionZones z
	                    JOIN whsInspectionDescriptions d on d.zoneId = z.id;
                    END
                ", "WarehouseProd");
            await _dataService.InsertLocalAsync(existingInspections);
        }

        // Safety checkoffs are matched on month and year columns. The server query always runs its
        // INSERT first, adding a row only for each safety item (floorId, location, itemType) that
        // has none this month, then selects all of the month's rows, so a repeat call adds no
        // second row for an item already present.
        var locals_safetyCheckoff = await _dataService.GetLocalTableAsync<SafetyItemCheckoff>(i => i.InspectionMonth == DateTime.Today.Month && i.InspectionYear == DateTime.Today.Year);
        if (!locals_safetyCheckoff.Any())
        {
            locals_safetyCheckoff = await SqlDataProvider.GetListFromQueryStringAsync<SafetyItemCheckoff>(@"
                    INSERT INTO safetyInspectionCheckoffs
                    (
                        floorId,
                        [location],
                        itemType,
                        inspectionMonth,
                        inspectionYear
                    )
                    SELECT
                        i.floorId,
                        i.[location],
                        i.itemType,
                        MONTH(GETDATE()),
                        YEAR(GETDATE())
                    FROM safetyInspectionItems i
                    WHERE NOT EXISTS
                    (
                        SELECT 1
                        FROM safetyInspectionCheckoffs s
                        WHERE s.floorId = i.floorId
                          AND s.[location] = i.[location]
                          AND s.itemType = i.itemType
                          AND s.inspectionMonth = MONTH(GETDATE())
                          AND s.inspectionYear = YEAR(GETDATE())
                    );

                    SELECT *
                    FROM safetyInspectionCheckoffs
                    WHERE inspectionMonth = MONTH(GETDATE())
                      AND inspectionYear = YEAR(GETDATE());
                ", "WarehouseProd");
            await _dataService.InsertLocalAsync(locals_safetyCheckoff);
        }
        // Like the checks above, only a stored row for the current month skips the server call.
        var locals_completedSafety = await _dataService.GetLocalTableAsync<CompletedSafetyInspection>(i => i.InspectionMonth == DateTime.Today.Month && i.InspectionYear == DateTime.Today.Year);
        if (!locals_completedSafety.Any())
        {
            // The insert adds the month's completed-safety row only when none exists, and the
            // SELECT after it returns that row whether it was just created or already there.
            locals_completedSafety = await SqlDataProvider.GetListFromQueryStringAsync<CompletedSafetyInspection>(@"
                    INSERT INTO completedSafetyInspections(inspectionMonth, inspectionYear)
                    SELECT MONTH(GETDATE()), YEAR(GETDATE())
                    WHERE NOT EXISTS (
	                    SELECT 1
	                    FROM completedSafetyInspections
	                    WHERE inspectionMonth = MONTH(GETDATE()) AND inspectionYear = YEAR(GETDATE())
                    )

                    SELECT *
                    FROM completedSafetyInspections
                    WHERE inspectionMonth = MONTH(GETDATE()) AND inspectionYear = YEAR(GETDATE())
                ", "WarehouseProd");
            await _dataService.InsertLocalAsync(locals_completedSafety);
        }
    }

    /// <summary>
    /// Ensures today's shipping placard rows exist locally, asking the server only when no local
    /// row has today's ShipDate.
    /// </summary>
    private async Task InitializeShippingPlackards()
    {
        var local = await _dataService.GetLocalTableAsync<ShippingPlackard>(p => p.ShipDate.Date == DateTime.Today.Date);
        if (!local.Any())
        {
            // When the server has no whsShipTdg rows for today, it builds them. tdgStores lists
            // every store with a stock order whose tdg is neither empty nor 'LQ', and a NULL tdg
            // also fails that test. tdgRuns flags each store-to-run row 1 if its store is listed,
            // and MAX per run gives 1 when any store on the run is flagged. Example: a run with
            // stores A and B where only A is listed gets plackardRequired 1. The session context
            // sets UserId to SYSTEM before the insert, and the final SELECT returns today's rows
            // with the run name.
            local = await SqlDataProvider.GetListFromQueryStringAsync<ShippingPlackard>(@"
                    USE warehouse;
        

                    IF NOT EXISTS (SELECT * FROM whsShipTdg WHERE shipDate = CAST(GETDATE() AS DATE))
                    BEGIN
                        EXEC sp_set_session_context @key = 'UserId', @value = 'SYSTEM';
                        WITH tdgStores AS (
                            SELECT DISTINCT storeId
                            FROM dailyStockOrders
                            WHERE tdg != '' AND tdg != 'LQ'
                        ),
                        tdgRuns AS (
                            SELECT
                                whsShipRunId,
                                CASE 
                                    WHEN whsShipStoreId IN (SELECT storeId FROM tdgStores) THEN 1 
                                    ELSE 0 
                                END AS plackardRequired
                            FROM whsStoreShipRun
                        )
                        INSERT INTO whsShipTdg(runId, plackardRequired, shipDate)
                        SELECT
                            r.runId,
                            MAX(t.plackardRequired),
                            CAST(GETDATE() AS DATE) as shipDate
                        FROM tdgRuns t
                        JOIN whsShipRun r on r.runId = t.whsShipRunId
                        GROUP BY r.runName, r.runId
                    END

                    SELECT t.Id, t.runId, r.runName, t.plackardRequired, t.shipDate FROM whsShipTdg t JOIN whsShipRun r ON R.runId = t.runId WHERE shipDate = CAST(GETDATE() AS DATE)
                ", "WarehouseProd");

            // Nothing is inserted when the server returns no rows, so the next call queries again.
            if (local.Any())
            {
                await _dataService.InsertLocalAsync(local);
            }
        }

    }

    /// <summary>
    /// Seeds two lookup lists, line codes and store ids, once each. Both local tables are read
    /// before either is filled, and each list is fetched only if its table was empty at that point.
    /// </summary>
    private async Task InitializeZdataLineCodes()
    {
        var zcodes = await _dataService.GetLocalTableAsync<ZdataLineCode>();
        var stores = await _dataService.GetLocalTableAsync<PortalStore>();
        if (!zcodes.Any())
        {
            // The codes are the distinct IV-LINE values of IVFILE rows joined to an ILFILE row
            // with location '030' and a second warehouse location starting with BU, minus the
            // listed codes. The result is inserted even when empty.
            var data = await SqlDataProvider.GetListFromQueryStringAsync<ZdataLineCode>(@"
                    USE ZData;
                    SELECT DISTINCT iv.[IV-LINE] AS LineCode
                    FROM IVFILE iv
                    JOIN ILFILE il ON il.[IL-SEQUENCE] = iv.[IV-SEQUENCE]
                    WHERE il.[IL-WHSE-LOC2] LIKE 'BU%' AND iv.[IV-LINE] NOT IN ('YOK', 'OPT', 'GOD', 'DUN', 'FLK', 'MIT', 'SAI', 'GTR', 'HAN') AND il.[IL-LOCATION] = '030'
                    ORDER BY iv.[IV-LINE];
                ", "Payroll");

            await _dataService.InsertLocalAsync(data);

        }

        if (!stores.Any())
        {
            // Store ids are the distinct storeID values in StoreInfo, read through the same
            // "Payroll" connection, with USE Portal switching the database.
            var data = await SqlDataProvider.GetListFromQueryStringAsync<PortalStore>(@"
                    USE Portal;
                    SELECT DISTINCT storeID AS StoreId
                    FROM StoreInfo
                    ORDER BY storeID;
                ", "Payroll");

            await _dataService.InsertLocalAsync(data);
        }
    }

    /// <summary>
    /// Same count-based refresh as the transfer tables: the table is filled when empty and replaced
    /// as a whole when the server count differs.
    /// </summary>
    private async Task InitializeNapaStores()
    {
        var napaStores = await _dataService.GetLocalTableAsync<NapaStore>();
        if (!napaStores.Any())
        {
            napaStores = await SqlDataProvider.GetListFromQueryStringAsync<NapaStore>("USE warehouse; SELECT * FROM whsNapaStores ORDER BY id;", "Payroll");
            if (napaStores.Any())
                await _dataService.InsertLocalAsync(napaStores);
        }
        else
        {
            var serverNapaStores = await SqlDataProvider.GetListFromQueryStringAsync<NapaStore>("USE warehouse; SELECT * FROM whsNapaStores ORDER BY id;", "Payroll");
            if (serverNapaStores.Count != napaStores.Count)
            {
                await _dataService.RemoveLocalAsync(napaStores);
                await _dataService.InsertLocalAsync(serverNapaStores);
            }
        }
    }
    #endregion




    /// <summary>
    /// Adds contribution to current only when this call actually ran Start, and returns the running
    /// total. Example: current 0.4 with contribution 0.1 returns 0.5 on the first call and 0.4 on
    /// later ones. Start receives the service's own _cts token.
    /// </summary>
    public async Task<double> StartSyncServices(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution)
    {
        if (!_started)
        {
            await Start(_cts.Token);
            current += contribution;
        }
        return current;
    }

    /// <summary>
    /// Runs the startup sequence at most once per instance. _started is set before any work, so a
    /// second call returns at once, even while the first is still running.
    /// </summary>
    public async Task Start(CancellationToken ct)
    {
        if (_started) return;
        _started = true;

        try
        {
            var startTime = DateTime.Now;
            var sw = Stopwatch.StartNew();
            // Without a connection, all server steps are skipped and the method goes straight to
            // starting the timer, so an offline start still reaches SyncData on later ticks.
            if (HasInternetConnection())
            {
                // A cancellation check comes before each step. A cancel between steps throws
                // OperationCanceledException, which returns before the timer and lifecycle
                // handlers are set up and leaves _started true.
                ct.ThrowIfCancellationRequested();
                await SeedStaticTables();

                ct.ThrowIfCancellationRequested();
                await SyncChangesAsync();
                ct.ThrowIfCancellationRequested();
                await PruneOldRecords();

                ct.ThrowIfCancellationRequested();
                if (ShouldReseedDailyTables())
                {
                    await ReseedDailyTablesAsync();
                }

                // The order-sync key is removed from Preferences before ShouldReseedOrderTables
                // runs, so that check finds no stored value under the key.
                Preferences.Remove(OrderSyncKey);
                ct.ThrowIfCancellationRequested();
                if (ShouldReseedOrderTables())
                {
                    await ReseedOrderTablesAsync(true);
                }

                ct.ThrowIfCancellationRequested();
                if (ShouldSeedTireOrderTables())
                {
                    await ReseedTireOrderTables();
                }
            }


            ct.ThrowIfCancellationRequested();
            sw.Stop();
        }
        catch (OperationCanceledException)
        {
            //normal on shutdown
            return;
        }
        catch (Exception ex)
        {
            // A failed step leaves the tablet on the rows it has; the timer and handlers below still
            // start, as they do offline, so the ticks sync once the server answers.
            await WriteToLog($"Sync Start Error: {ex}");
        }

        // With a due time of zero, the System.Threading.Timer fires its first tick at once and
        // then every 10 seconds, running OnTimerTick on a thread-pool thread. It is kept in
        // _syncTimer.
        _syncTimer = new Timer(OnTimerTick, null, TimeSpan.Zero, TimeSpan.FromSeconds(10));

        // The handlers are attached only on runs that reach this point, which includes a logged
        // failed startup but not a cancelled one.
        AppLifecycle.Stopped += () => Stop();
        AppLifecycle.Resumed += () => Resume();
    }

    /// <summary>
    /// Runs SyncData once straight away, then once per tick of _syncTimerP. A cancel of ct surfaces
    /// as OperationCanceledException and ends the loop quietly. WaitForNextTickAsync returning
    /// false, as a PeriodicTimer does after disposal, also ends the loop.
    /// </summary>
    private async Task StartTimerAsync(CancellationToken ct)
    {
        await SyncData(ct);

        try
        {
            while (await _syncTimerP.WaitForNextTickAsync(ct))
            {
                await SyncData(ct);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private void OnTimerTick(object state)
    {
        // The Task returned by SyncData is not awaited, so the callback returns once SyncData
        // yields, and any exception raised after that is not seen by the timer.
        SyncData(_cts.Token);
    }
}
