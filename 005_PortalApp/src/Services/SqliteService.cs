/*
 * Owns the app's local SQLite database: it opens the connection, builds every registered table and
 * the triggers that record local changes into SyncQueue, then serves reads and writes.
 * InitializeAsync must run first, because every other method uses the connection that its first
 * step creates. Startup runs three steps in turn. Each step takes the running progress value and
 * its share of the total, and returns the advanced value. The Tables map drives both table
 * creation and trigger setup. Writes on this instance wait on one shared semaphore so only one
 * runs at a time, while reads do not wait on it.
 */
using SQLite;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services
{
    /// <summary>
    /// Handles local Sqlite database initialization and CRUD operation
    /// </summary>
    public class SqliteService : ISqliteService
    {
        private static readonly string dbFileName = "PortalApp.db3";
        private static readonly string InitMessage = "Initializing Sqlite Services";
        /// <summary>
        /// Recomputed on every read, placing the database file under the platform's app data
        /// directory.
        /// </summary>
        private static string _dbPath => Path.Combine(FileSystem.AppDataDirectory, dbFileName);
        /// <summary>
        /// Null until ConnectDatabase has run; every data method dereferences it.
        /// </summary>
        private SQLiteAsyncConnection _db;
        private bool _connected = false;
        /// <summary>
        /// Initial count 1 and maximum 1, so it acts as an async mutex. Each write method waits on
        /// it and releases it in finally, so a write that throws still frees it.
        /// </summary>
        private SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Startup steps, keyed by the label sent in progress reports. Each gets the progress sink,
        /// the running value and its share, and returns the new running value.
        /// </summary>
        private readonly Dictionary<string, Func<IProgress<(double progress, string mainMessage, string subMessage)>, double, double, Task<double>>> TaskDictionary;
        public SqliteService()
        {
            // The steps depend on one another: table creation uses the connection from the first
            // step, and triggers need their tables to exist.
            TaskDictionary = new Dictionary<string, Func<IProgress<(double progress, string mainMessage, string subMessage)>, double, double, Task<double>>>()
            {
                { "Starting Database...", ConnectDatabase },
                { "Creating Tables...", CreateTablesAsync },
                { "Checking Triggers...", CreateTableTriggersAsync }
            };
        }

        /// <summary>
        /// Every table the app keeps, with flags saying which row changes (insert, update, delete)
        /// get a trigger that queues a SyncQueue entry. For example, InternalTransfer queues all
        /// three kinds, PaintStockOrder only updates, and AppUser none.
        /// </summary>
        private Dictionary<Type, (bool insert, bool update, bool delete)> Tables = new() {

            { typeof(AppUser), (false, false, false) },
            { typeof(CoreDefectItem), (true, true, false) },
            { typeof(CoreDefectSkid), (true, true, false) },
            { typeof(DailyPaintOrder), (false, false, false) },
            { typeof(DailyStockOrder), (false, false, false) },
            { typeof(DailyTireStockOrders), (false, false, false) },
            { typeof(InternalTransfer), (true, true, true) },
            { typeof(OverstockRequest), (true, true, false) },
            { typeof(BUOverStockOrderCheckoff), (false, true, false) },
            { typeof(PackingCompleteCheckoff), (false, true, false) },
            { typeof(PaintOrderCheckoff), (false, true, false) },
            { typeof(PaintStockOrder), (false, true, false) },
            { typeof(ReturnSkidPutaway), (true, true, false) },
            { typeof(StockOrderCheckoff), (false, true, false) },
            { typeof(TireStockOrderCheckoff), (false, true, false) },
            { typeof(TowerOrderRequest), (true, true, false) },
            { typeof(TowerOverstock), (false, true, false) },
            { typeof(WarehouseLineCode), (false, false, false) },
            { typeof(ZoneCompleteCheckoff), (false, true, false) },
            { typeof(TireOrderCompleteCheckoff), (false, true, false) },
            { typeof(ShippingRecord), (false, true, false) },
            { typeof(ShippingDoor), (false, false, false) },
            { typeof(ShippingRun), (false, false, false) },
            { typeof(ShippingRunStore), (false, false, false) },
            { typeof(ShippingDriver), (false, false, false) },
            { typeof(ExpressLeftBehind), (false, true, false) },
            { typeof(StockLeftBehind), (false, true, false) },
            { typeof(TiresLeftBehind), (false, true, false) },
            { typeof(ShippingPlackard), (false, true, false) },
            { typeof(TWLeftBehind), (false, true, false) },
            { typeof(NapaLeftBehind), (false, true, false) },
            { typeof(ExpressProductivity), (false, true, false) },
            { typeof(MailPouch), (true, true, true) },
            { typeof(WhsTransferFrom), (false, false, false) },
            { typeof(WhsTransferTo), (false, false, false) },
            { typeof(ForkliftInspection), (true, true, false) },
            { typeof(WarehouseLiftNumber), (false, false, false) },
            { typeof(WarehouseForkliftIssue), (true, true, false) },
            { typeof(WarehouseTablet), (false, false, false) },
            { typeof(CompletedExtinguisherInspection), (false, true, false) },
            { typeof(ExtinguisherCheckoff), (false, true, false) },
            { typeof(InspectionZone), (false, false, false) },
            { typeof(InspectionDescription), (false, false, false) },
            { typeof(WarehouseInspectionCheckoff), (false, true, false) },
            { typeof(WarehouseInspection), (false, true, false) },
            { typeof(ZdataLineCode), (false, false, false) },
            { typeof(PortalStore), (false, false, false) },
            { typeof(SyncState), (false, false, false) },
            { typeof(SyncQueue), (false, false, false) },
            { typeof(NapaStore), (false, false, false) },
            { typeof(FirstAidItemRequest), (false, false, false) },
            { typeof(SafetyItemCheckoff), (false, true, false) },
            { typeof(CompletedSafetyInspection), (false, true, false) },
            { typeof(TireCustomer), (false, false, false) },
            { typeof(TireDelivery), (true, true, false) },
            { typeof(EnterpriseVehicleInspection), (true, true, false) },
            { typeof(VehicleInspection), (true, true, false) }
        };

        public async Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution)
        {
            // Splits this service's share of overall progress evenly across the steps: a
            // contribution of 30 gives each of the three steps 10.
            double stepSize = contribution / TaskDictionary.Count;
            foreach (var task in TaskDictionary.Keys)
            {
                // The step key goes out as the third element of the report. The tuple element
                // names differ from the steps' signature, but tuples with the same element types
                // convert directly.
                progress.Report((current, InitMessage, task));

                // Each step returns current plus its share, so progress builds up across steps:
                // starting from 40 with a share of 10, the three calls return 50, 60 and 70.
                current = await TaskDictionary[task](progress, current, stepSize);
            }

            // If a step throws, no later step runs and the exception reaches the caller.
            return current;
        }

        public List<Type> GetTableSnapshot()
        {
            // Returns a new list of the registered types, so callers cannot change Tables through
            // it.
            return Tables.Keys.ToList();
        }

        /// <summary>
        /// Connect or create the local database
        /// </summary>
        /// <returns></returns>
        private async Task<double> ConnectDatabase(IProgress<(double progress, string mainMessage, string subMessage)> progress, double current, double step)
        {
            // Sets the shared connection that every later step and data method relies on.
            _connected = await OpenOrCreateDbAsync();

            if (!_connected)
            {
                // The exception propagates out of InitializeAsync, so tables and triggers are not
                // built.
                throw new Exception("Could not connect to the local database.");
            }

            current += step;

            return current;
        }

        /// <summary>
        /// Connects or creates a local sqlite database
        /// </summary>
        /// <returns></returns>
        private async Task<bool> OpenOrCreateDbAsync()
        {
            var success = false;
            // Builds the connection on a thread-pool thread. If the constructor throws, the
            // exception comes back through this await and success is never set.
            await Task.Run(() =>
            {
                // Creates the database instance
                _db = new SQLiteAsyncConnection(_dbPath);
                success = true;
            });

            return success;
        }

        /// <summary>
        /// Drops selected tables, then creates every registered table
        /// </summary>
        /// <param name="current"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        private async Task<double> CreateTablesAsync(IProgress<(double progress, string mainMessage, string subMessage)> progress, double current, double step)
        {
            // These ten tables are dropped on every startup and lose their rows. Each is also in
            // Tables, so the loop below recreates it empty. Dropping a table in SQLite also
            // removes its triggers, which the trigger step then rebuilds for flagged ones such as
            // ForkliftInspection and WarehouseForkliftIssue.
            await _db.DropTableAsync<ShippingDriver>();
            await _db.DropTableAsync<ShippingRunStore>();
            await _db.DropTableAsync<ShippingRun>();
            await _db.DropTableAsync<SafetyItemCheckoff>();
            await _db.DropTableAsync<CompletedSafetyInspection>();
            await _db.DropTableAsync<ForkliftInspection>();
            await _db.DropTableAsync<WarehouseForkliftIssue>();
            await _db.DropTableAsync<NapaStore>();
            await _db.DropTableAsync<WarehouseLiftNumber>();
            await _db.DropTableAsync<WarehouseTablet>();

            List<Type> snapshot = GetTableSnapshot();

            // Divides this step's share over the tables, so current has risen by the full step
            // once all of them are created.
            double stepSize = step / snapshot.Count;

            foreach (var (item, i) in snapshot.Select((item, i) => (item, i)))
            {
                // The counter is shown 1-based, running from 1 up to the number of tables.
                progress?.Report((current, InitMessage, $"Creating Tables ({i + 1}/{Tables.Keys.Count})..."));

                // Create the next table
                await _db.CreateTableAsync(item);

                current += stepSize;
            }

            return current;
        }

        private async Task<double> CreateTableTriggersAsync(IProgress<(double progress, string mainMessage, string subMessage)> progress, double current, double step)
        {
            // Keeps only tables with at least one flag set. Tables whose flags are all false are
            // skipped, so no trigger is created or dropped on them.
            var filteredTables = Tables
             .Where(kvp => kvp.Value.insert == true || kvp.Value.update == true || kvp.Value.delete == true)
             .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // Same even split as table creation, but only over the flagged tables.
            double stepSize = step / filteredTables.Keys.Count;
            foreach (var (key, values, i) in filteredTables.Select((kvp, i) => (kvp.Key, kvp.Value, i)))
            {
                progress?.Report((current, InitMessage, $"Creating Triggers ({i + 1}/{filteredTables.Keys.Count})..."));

                await CreateTriggers(key, values);

                current += stepSize;
            }

            return current;
        }

        private async Task CreateTriggers(Type tableType, (bool insert, bool update, bool delete) rules)
        {
            // Uses the sqlite-net Table attribute name when the type or a base type has one,
            // otherwise the class name. This matches the name sqlite-net gives the table at
            // creation.
            var tableAttr = tableType.GetCustomAttributes(typeof(TableAttribute), true).FirstOrDefault() as TableAttribute;
            var tableName = tableAttr?.Name ?? tableType.Name;

            // Trigger names are derived from the table name, so each table has at most one trigger
            // per operation, and each can be dropped by name.
            var insertTrigger = tableName + "_Insert_SyncQueue";
            var updateTrigger = tableName + "_Update_SyncQueue";
            var deleteTrigger = tableName + "_Delete_SyncQueue";

            // Used when a flag is false, so a trigger left by an earlier run with that flag set is
            // removed.
            var dropInsertTrigger = "DROP TRIGGER IF EXISTS " + insertTrigger;
            var dropUpdateTrigger = "DROP TRIGGER IF EXISTS " + updateTrigger;
            var dropDeleteTrigger = "DROP TRIGGER IF EXISTS " + deleteTrigger;

            // INSERT Trigger
            if(rules.insert == true)
            {
                // Queues a SyncQueue row with a random 32-character hex Id, the table name, the
                // new row's SyncId, operation 'I' and the current Unix time in seconds. Rows whose
                // SyncSource is 'Server' are not queued, so data written by a server sync is not
                // sent back. A NULL SyncSource makes the comparison NULL, so those rows are not
                // queued either.
                var insertSql = $@"
                    CREATE TRIGGER IF NOT EXISTS {insertTrigger}
                    AFTER INSERT ON {tableName}
                    WHEN NEW.SyncSource != 'Server'
                    BEGIN
                        INSERT INTO SyncQueue (Id, TableName, SyncId, Operation, ChangedAt)
                        VALUES (hex(randomblob(16)), '{tableName}', NEW.SyncId, 'I', strftime('%s','now'));
                    END;
                ";
                // IF NOT EXISTS keeps an existing trigger of the same name unchanged, so an edited
                // body only takes effect where the trigger is absent.
                await _db.ExecuteAsync(insertSql);
            }
            else
                await this._db.ExecuteAsync(dropInsertTrigger);

            // UPDATE Trigger
            if (rules.update == true)
            {
                // Same shape as the insert trigger, with operation 'U' and filtered on the row's
                // new SyncSource.
                var updateSql = $@"
                    CREATE TRIGGER IF NOT EXISTS {updateTrigger}
                    AFTER UPDATE ON {tableName}
                    WHEN NEW.SyncSource != 'Server'
                    BEGIN
                        INSERT INTO SyncQueue (Id, TableName, SyncId, Operation, ChangedAt)
                        VALUES (hex(randomblob(16)), '{tableName}', NEW.SyncId, 'U', strftime('%s','now'));
                    END;
                ";
                await _db.ExecuteAsync(updateSql);
            }
            else
                await this._db.ExecuteAsync(dropUpdateTrigger);

            // DELETE Trigger
            if (rules.delete == true)
            {
                // Same rules as the insert trigger, recording operation 'D' with the SyncId of the
                // deleted row.
                var deleteSql = $@"
                    CREATE TRIGGER IF NOT EXISTS {deleteTrigger}
                    AFTER DELETE ON {tableName}
                    WHEN OLD.SyncSource != 'Server'
                    BEGIN
                        INSERT INTO SyncQueue (Id, TableName, SyncId, Operation, ChangedAt)
                        VALUES (hex(randomblob(16)), '{tableName}', OLD.SyncId, 'D', strftime('%s','now'));
                    END;
                ";
                await _db.ExecuteAsync(deleteSql);
            }
            else
                await this._db.ExecuteAsync(dropDeleteTrigger);
        }

        /// <summary>
        /// Gets local database for a provided table
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public async Task<List<T>> GetTableAsync<T>() where T : class, new()
        {
            // Loads every row of the table into memory and does not take the write lock.
            return await _db.Table<T>().ToListAsync();
        }

        /// <summary>
        /// Updates local table with provided item
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> UpdateAsync<T>(T item) where T : class, new()
        {
            // The cast is needed: without it, a List<T> argument binds to this overload as its own
            // T, and the method would call itself instead of the collection version.
            return await UpdateAsync((IEnumerable<T>)new List<T>() { item });
        }

        /// <summary>
        /// Updates the local table with provided items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public async Task<int> UpdateAsync<T>(IEnumerable<T> items) where T : class, new()
        {
            // Null or empty input returns 0 without taking the lock or touching the database.
            if (items == null || !items.Any())
                return 0;

            await _writeLock.WaitAsync();
            try
            {
                return await _db.UpdateAllAsync(items);
            }
            finally
            {
                _writeLock.Release();
            }
        }

        /// <summary>
        /// Insert the given item into the local table
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public async Task<int> InsertAsync<T>(T item) where T : class, new()
        {
            await _writeLock.WaitAsync();
            try
            {
                // On a table with the insert flag set, the insert trigger queues this row unless
                // its SyncSource is 'Server'.
                return await _db.InsertAsync(item);
            }
            finally
            {
                _writeLock.Release();
            }
        }

        /// <summary>
        /// Insert the given collection of items into the local table
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public async Task<int> InsertAsync<T>(IEnumerable<T> items) where T : class, new()
        {
            // items must not be null, because Any throws ArgumentNullException on null. An empty
            // collection returns 0 without taking the lock.
            if (!items.Any())
                return 0;

            await _writeLock.WaitAsync();
            try
            {
                return await _db.InsertAllAsync(items);
            }
            finally
            {
                _writeLock.Release();
            }
        }

        public async Task<int> RemoveAsync<T>(T item) where T : class, new()
        {
            await _writeLock.WaitAsync();
            try
            {
                // Deletes by the item's primary key. On tables with the delete flag
                // (InternalTransfer, MailPouch), the delete trigger queues the removal.
                return await _db.DeleteAsync(item);
            }
            finally
            {
                _writeLock.Release();
            }
        }

        public async Task ClearTableAsync<T>() where T : class, new()
        {
            await _writeLock.WaitAsync();
            try
            {
                await _db.DeleteAllAsync<T>();
            }
            finally
            {
                _writeLock.Release();
            }
        }

        /// <summary>
        /// Runs a query against the local database and return the result
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public async Task<List<T>> RunQueryAsync<T>(string query, params object[] parameters) where T : class, new()
        {
            // params yields an empty array when no arguments are passed, so the first branch runs
            // only when null is passed explicitly. Reads do not take the write lock.
            return parameters == null ? await _db.QueryAsync<T>(query) : await _db.QueryAsync<T>(query, parameters);
        }

        /// <summary>
        /// Runs a query against the local database without expecting a result
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public async Task ExecuteQueryAsync(string query)
        {
            // Holds the write lock so the statement does not interleave with the insert, update
            // and delete methods.
            await _writeLock.WaitAsync();
            try
            {
                await this._db.ExecuteAsync(query);
            }
            finally
            {
                _writeLock.Release();
            }
        }
    }
}
