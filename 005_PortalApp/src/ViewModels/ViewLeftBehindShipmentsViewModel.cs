/*
 * Loads the warehouse's left-behind shipment records for one chosen date into bindable collections
 * and per-carrier counts. Setting SelectedDate to anything but DateTime.MinValue starts GetData,
 * which runs one batch of seven SELECTs and reads the returned tables by position, so the query's
 * statement order and the table indexes must stay in step. PanelVisible stays false until a load
 * completes, and InitializeAsync resets the date and hides the panel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Extensions;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Data;
using System.Resources;
using System.Threading.Tasks;

namespace PortalApp.ViewModels
{
    public partial class ViewLeftBehindShipmentsViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService dataService;
        private string User => Preferences.Get("User", string.Empty);

        [ObservableProperty]
        private DateTime selectedDate;

        [ObservableProperty]
        private bool panelVisible;

        [ObservableProperty]
        private ObservableCollection<ExpressLeftBehind> expressLeftBehind;

        [ObservableProperty]
        private ObservableCollection<StockLeftBehind> stockLeftBehind;

        [ObservableProperty]
        private ObservableCollection<TiresLeftBehind> tiresLeftBehind;

        [ObservableProperty]
        private ObservableCollection<ShippingPlackard> shippingPlackards;

        [ObservableProperty]
        private int uniNumBeds;

        [ObservableProperty]
        private int uniNumSkids;

        /// <summary>
        /// Arrival times start at today's midnight, the same fallback GetData writes back when a
        /// carrier has no row for the date.
        /// </summary>
        [ObservableProperty]
        private DateTime? uniArrivalTime = DateTime.Today;

        [ObservableProperty]
        private int twNumSkids;

        [ObservableProperty]
        private DateTime? twArrivalTime = DateTime.Today;

        [ObservableProperty]
        private int napaNumBeds;

        [ObservableProperty]
        private int napaNumSkids;

        [ObservableProperty]
        private DateTime? napaArrivalTime = DateTime.Today;

        public ViewLeftBehindShipmentsViewModel(IDataService dataService)
        {
            this.dataService = dataService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // MinValue marks "no date chosen": OnSelectedDateChanged skips loading for it, so this
            // clears the selection without querying.
            SelectedDate = DateTime.MinValue;
            PanelVisible = false;
            await Task.Yield();
        }

        partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (newValue != DateTime.MinValue)
                GetData();
        }

        private async Task GetData()
        {
            var para = new[]
            {
                new SqlParameter("@viewDate", SelectedDate.ToString("yyyyMMdd")),
            };
            var data = await SqlDataProvider.GetDataSetFromQueryStringAsync(query, "Warehouse", para);
            
            // USE produces no result set, so Tables[0] through Tables[6] are the seven SELECTs in
            // query order.
            var expressData = data.Tables[0].ToList<ExpressLeftBehind>();
            ExpressLeftBehind = new(expressData);

            var stockData = data.Tables[1].ToList<StockLeftBehind>();
            StockLeftBehind = new(stockData);

            var tireData = data.Tables[2].ToList<TiresLeftBehind>();
            TiresLeftBehind = new(tireData);

            // With no placard rows, the collection is still replaced by an empty one so placards
            // from a previously viewed date do not linger.
            if (data.Tables[3].Rows.Count > 0)
            {
                var plackardData = data.Tables[3].ToList<ShippingPlackard>();
                ShippingPlackards = new(plackardData);
            }
            else
            {
                ShippingPlackards = new();
            }

            // Only the first row of each carrier table is read; with no row the counts fall back
            // to 0 and the arrival time to today, e.g. a date with no TW entry shows 0 skids.
            var hasUniData = data.Tables[4].Rows.Count > 0;
            UniNumBeds = hasUniData ? data.Tables[4].Rows[0].Field<int>("numBeds") : 0;
            UniNumSkids = hasUniData ? data.Tables[4].Rows[0].Field<int>("numSkids") : 0;
            UniArrivalTime = hasUniData ? data.Tables[4].Rows[0].Field<DateTime>("dateLeft") : DateTime.Today;

            var hasTwData = data.Tables[5].Rows.Count > 0;
            TwNumSkids = hasTwData ? data.Tables[5].Rows[0].Field<int>("numSkids") : 0;
            TwArrivalTime = hasTwData ? data.Tables[5].Rows[0].Field<DateTime>("dateLeft") : DateTime.Today;

            var hasNapaData = data.Tables[6].Rows.Count > 0;
            NapaNumBeds = hasNapaData ? data.Tables[6].Rows[0].Field<int>("numBeds") : 0;
            NapaNumSkids = hasNapaData ? data.Tables[6].Rows[0].Field<int>("numSkids") : 0;
            NapaArrivalTime = hasNapaData ? data.Tables[6].Rows[0].Field<DateTime>("dateLeft") : DateTime.Today;

            PanelVisible = true;
        }

        /// <summary>
        /// Builds one T per row by reflection, copying each cell whose column name exactly matches
        /// a property name; unmatched columns are ignored, DBNull cells leave the property at its
        /// default, and Convert.ChangeType throws if a cell cannot become the property's type.
        /// </summary>
        public static List<T> ConvertDataTableToList<T>(DataTable table) where T : new()
        {
            var list = new List<T>();

            var properties = typeof(T).GetProperties(); // Get T's properties

            foreach (DataRow row in table.Rows)
            {
                var item = new T();

                foreach (var prop in properties)
                {
                    if (table.Columns.Contains(prop.Name) && row[prop.Name] != DBNull.Value)
                    {
                        prop.SetValue(item, Convert.ChangeType(row[prop.Name], prop.PropertyType));
                    }
                }

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// The last three statements cast dateLeft to DATE so rows from any time of the chosen day
        /// match, while the first three compare dateLeft directly.
        /// </summary>
        string query = @"
            USE warehouse;
            SELECT * FROM [expressLeftBehind] WHERE dateLeft = @viewDate
            SELECT * FROM [stockLeftBehind] WHERE dateLeft = @viewDate
            SELECT * FROM [tiresLeftBehind] WHERE dateLeft = @viewDate
            SELECT t.Id, t.runId, r.runName, t.plackardRequired, t.shipDate FROM whsShipTdg t JOIN whsShipRun r ON R.runId = t.runId WHERE shipDate = @viewDate
            SELECT * FROM [uniSelectLeftBehind] WHERE CAST(dateLeft AS DATE) = @viewDate
            SELECT * FROM [twLeftBehind] WHERE CAST(dateLeft AS DATE) = @viewDate
            SELECT * FROM [napaLeftBehind] WHERE CAST(dateLeft AS DATE) = @viewDate
        ";
    }
}
