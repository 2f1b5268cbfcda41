/*
 * Keeps the SQL text that the sync code runs against the server and hands it out by name through
 * GetQuery. Seed queries are plain strings, and several are limited to the server's current day
 * through the Today fragment. Pull queries are built once by Pull when the dictionary is
 * initialized; they differ only in table, key, the set of result sets returned and an optional
 * select list and join. Each pull expects @changeId and @userId from its caller and returns its
 * result sets in a fixed order, ending with MaxChangeId.
 */
namespace PortalApp.Services;

/// <summary>
/// The server queries that DataSyncService runs by name. A seed query reads a table's rows for
/// today; a pull query ("..._Pull") reads what other devices changed since the device's last
/// change number (@changeId) from the server's change log, leaving out the device's own changes
/// (@userId), and ends with the MaxChangeId row the device stores next.
/// </summary>
public static class SqlQueryProvider
{
    /// <summary>
    /// Evaluated by SQL Server, so today is the server's date, not the tablet's; ReturnSkidPutaway
    /// casts its column to DATE first so that any time on that day matches.
    /// </summary>
    const string Today = "CAST(GETDATE() AS DATE)";

    /// <summary>
    /// Keys are the names callers pass, so they must match exactly, including the mix of singular
    /// and plural in the _Pull names. The AppUser query left-joins roles so users without a role
    /// are still listed, with Roles null from STRING_AGG. The CoreDefect queries keep only skids
    /// with closed = 0 and the items on them.
    /// </summary>
    static readonly Dictionary<string, string> Queries = new()
    {
        { "AppUser", """
            USE Portal;
            SELECT u.Id, u.UserName, u.PasswordHash, STRING_AGG(r.Name, ',') AS Roles
            FROM AspNetUsers u
            LEFT JOIN AspNetUserRoles ur ON ur.UserId = u.Id
            LEFT JOIN AspNetRoles r ON r.Id = ur.RoleId
            GROUP BY u.Id, u.UserName, u.PasswordHash;
            """ },
        { "WarehouseLineCode", "USE warehouse; SELECT * FROM whsLineCodes ORDER BY lcId;" },
        { "WarehouseTablet", "USE warehouse; SELECT * FROM whsTablets ORDER BY tabNumber;" },
        { "TowerOverstock", "USE warehouse; SELECT * FROM towerOverstock;" },
        { "CoreDefectSkid", "USE warehouse; SELECT * FROM whsCoreDefectSkids WHERE closed = 0;" },
        { "CoreDefectItem", "USE warehouse; SELECT i.* FROM whsCoreDefectItems i JOIN whsCoreDefectSkids s ON s.id = i.skidId WHERE s.closed = 0;" },
        { "ReturnSkidPutaway", $"USE warehouse; SELECT * FROM whsReturnSkidPutaways WHERE CAST(returnDate AS DATE) = {Today};" },
        { "DailyStockOrder", "USE warehouse; SELECT * FROM dailyStockOrders;" },
        { "StockOrderCheckoff", $"USE warehouse; SELECT * FROM stockOrderCheckoff WHERE pickDate = {Today};" },
        { "ZoneCompleteCheckoff", $"USE warehouse; SELECT * FROM whsZoneCompleteCheckoff WHERE orderDate = {Today};" },
        { "PackingCompleteCheckoff", $"USE warehouse; SELECT * FROM whsPackingOrders WHERE orderDate = {Today};" },
        { "BUOverStockOrderCheckoff", $"USE warehouse; SELECT * FROM buOverStockOrderCheckoff WHERE orderDate = {Today};" },
        { "DailyPaintOrder", "USE warehouse; SELECT * FROM dailyPaintOrders;" },
        { "PaintStockOrder", $"USE warehouse; SELECT * FROM paintStockOrders WHERE orderDate = {Today};" },
        { "PaintOrderCheckoff", $"USE warehouse; SELECT * FROM paintOrderCheckoff WHERE orderDate = {Today};" },
        { "DailyTireStockOrders", "USE warehouse; SELECT * FROM dailyTireStockOrders;" },
        { "TireStockOrderCheckoff", $"USE warehouse; SELECT * FROM tireStockOrderCheckoff WHERE pickDate = {Today};" },
        { "TireOrderCompleteCheckoff", $"USE warehouse; SELECT * FROM tireOrderCompleteCheckoff WHERE orderDate = {Today};" },

        // Changed rows, then MaxChangeId.
        { "StockOrderCheckoffs_Pull", Pull("stockOrderCheckoff", "id") },
        { "TireStockOrderCheckoffs_Pull", Pull("tireStockOrderCheckoff", "id") },
        { "ZoneCompleteCheckoffs_Pull", Pull("whsZoneCompleteCheckoff", "id") },
        { "TireOrderCompleteCheckoff_Pull", Pull("tireOrderCompleteCheckoff", "id") },
        { "PackingCompleteCheckoffs_Pull", Pull("whsPackingOrders", "id") },
        { "BUOverStockOrderCheckoff_Pull", Pull("buOverStockOrderCheckoff", "id") },
        { "PaintStockOrders_Pull", Pull("paintStockOrders", "id") },
        { "PaintOrderCheckoffs_Pull", Pull("paintOrderCheckoff", "id") },
        { "ShippingPlackards_Pull", Pull("whsShipTdg", "id", select: "t.id, t.runId, r.runName, t.plackardRequired, t.shipDate", join: "JOIN whsShipRun r ON r.runId = t.runId") },
        { "ExtinguisherCheckoff_Pull", Pull("whsExtinguisherCheckoffs", "id") },
        { "CompletedExtinguisherInspection_Pull", Pull("completedExtinguisherInspections", "id") },
        { "WarehouseInspection_Pull", Pull("whsInspections", "id") },
        { "WarehouseInspectionCheckoff_Pull", Pull("whsInspectionCheckoffs", "id") },
        // Inserted rows, updated rows, then MaxChangeId.
        { "TowerOrderRequests_Pull", Pull("towerReqs", "reqId", inserts: true) },
        { "OverstockRequests_Pull", Pull("overstockRequests", "reqId", inserts: true) },
        { "CoreDefectSkids_Pull", Pull("whsCoreDefectSkids", "id", inserts: true) },
        { "TwLeftBehind_Pull", Pull("twLeftBehind", "shipId", inserts: true) },
        { "NapaLeftBehind_Pull", Pull("napaLeftBehind", "shipId", inserts: true) },
        { "ExpressProductivity_Pull", Pull("expressProductivity", "id", inserts: true) },
        // Inserted rows, updated rows, deleted keys (under the column the caller reads), then
        // MaxChangeId.
        { "TowerOverstock_Pull", Pull("towerOverstock", "id", inserts: true, deletedAs: "Id") },
        { "CoreDefectItems_Pull", Pull("whsCoreDefectItems", "id", inserts: true, deletedAs: "RecordId") },
        { "ReturnSkidPutaway_Pull", Pull("whsReturnSkidPutaways", "returnId", inserts: true, deletedAs: "RecordId") },
        { "InternalTransfers_Pull", Pull("internalTransfers", "id", inserts: true, deletedAs: "RecordId") },
        { "MailPouch_Pull", Pull("dailyMailPouches", "id", inserts: true, deletedAs: "RecordId") },
        { "ShippingRecords_Pull", Pull("whsShipRecord", "whsShipId", inserts: true, deletedAs: "WhsShipId") },
        { "ExpressLeftBehind_Pull", Pull("expressLeftBehind", "shipId", inserts: true, deletedAs: "ShipId") },
        { "StockLeftBehind_Pull", Pull("stockLeftBehind", "shipId", inserts: true, deletedAs: "ShipId") },
        { "TiresLeftBehind_Pull", Pull("tiresLeftBehind", "shipId", inserts: true, deletedAs: "ShipId") },
    };

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary indexer rather than
    /// returning null.
    /// </summary>
    public static string GetQuery(string name) => Queries[name];

    /// <summary>
    /// Builds a pull from the change log syncChanges (changeId, tableName, recordId, operation
    /// 'I'/'U'/'D', userId). Without inserts, inserted and updated rows come back as one set.
    /// </summary>
    static string Pull(string table, string key, bool inserts = false, string deletedAs = null, string select = "t.*", string join = "")
    {
        // Log entries for this table and the given operations that come after the device's last
        // change number and were made by any user other than @userId.
        string Changes(string operations) =>
            $"SELECT recordId FROM syncChanges WHERE tableName = '{table}' AND operation IN ({operations}) AND changeId > @changeId AND userId <> @userId";
        // Returns rows still present in the table whose key is in that list. The key is cast to
        // VARCHAR(50) before the IN test, so an id of 42 is matched as '42'. With inserts, a row
        // inserted and then updated since @changeId appears in both the inserted and the updated
        // set, and a row deleted since then appears in neither.
        string Rows(string operations) =>
            $"SELECT {select} FROM {table} t {join} WHERE CAST(t.{key} AS VARCHAR(50)) IN ({Changes(operations)});\n";

        // Result sets come in this order: with inserts, inserted rows and then updated rows,
        // otherwise one set holding both; then deleted keys if deletedAs is given; then
        // MaxChangeId. TowerOverstock_Pull, for example, returns four sets, the third headed Id.
        // MaxChangeId takes the table's highest changeId over all users, the device's own changes
        // included, and falls back to @changeId when the log has no entry for the table. A device
        // at 100 gets 130 if the log reaches 130, or 100 back if the log is empty.
        return "USE warehouse;\n"
            + (inserts ? Rows("'I'") + Rows("'U'") : Rows("'I', 'U'"))
            + (deletedAs == null ? "" : $"SELECT recordId AS {deletedAs} FROM syncChanges WHERE tableName = '{table}' AND operation = 'D' AND changeId > @changeId AND userId <> @userId;\n")
            + $"SELECT ISNULL(MAX(changeId), @changeId) AS MaxChangeId FROM syncChanges WHERE tableName = '{table}';";
    }
}
