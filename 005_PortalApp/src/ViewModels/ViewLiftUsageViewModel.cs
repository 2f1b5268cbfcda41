/*
 * Shows, for a chosen day, which forklifts were inspected and by whom. InitializeAsync and every
 * SelectedDate change both call GetLiftUsageData, which runs one query and replaces LiftUsageData
 * with a new collection of LiftCheckout rows. SelectedDate starts at today, so the first load
 * covers the current day.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Services;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace PortalApp.ViewModels
{
    public partial class ViewLiftUsageViewModel : ObservableObject, IViewModel
    {
        private readonly IDataService _dataService;

        public ViewLiftUsageViewModel(IDataService dataService)
        {
            _dataService = dataService;
        }
        private string User => Preferences.Get("User", string.Empty);

        [ObservableProperty]
        private DateTime selectedDate = DateTime.Today;

        [ObservableProperty]
        private ObservableCollection<LiftCheckout> liftUsageData;

        [RelayCommand]
        public async Task InitializeAsync()
        {
            await Task.Yield();
            await GetLiftUsageData();
        }

        /// <summary>
        /// The generated setter cannot await this hook, so the load continues after the setter
        /// returns.
        /// </summary>
        async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
        {
            await GetLiftUsageData();
        }

        private async Task GetLiftUsageData()
        {
            // The LEFT JOIN keeps every lift even with no inspection that day; such a lift gets
            // null Operators and CheckedOut 0, while one inspected by two operators gets both
            // names joined with ", " and CheckedOut 1.
            var query = @"
                USE warehouse;
                WITH Lifts AS (
                    SELECT *
                    FROM whsLiftNumbers
                )
                SELECT 
                    l.liftNumber AS LiftNumber,
                    STRING_AGG(o.operator, ', ') AS Operators,
                    CASE WHEN COUNT(o.operator) > 0 THEN 1 ELSE 0 END AS CheckedOut
                FROM Lifts l
                LEFT JOIN whsForkliftInspections o 
                    ON o.equipment = l.LiftNumber
                   AND CAST(o.inspectDate AS DATE) = @date
                GROUP BY l.liftNumber
                ORDER BY l.liftNumber;
            ";

            // inspectDate is cast to DATE in the query, so inspections at any time of that day
            // count.
            var param = new[] { new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd")) };

            var dt = await SqlDataProvider.GetListFromQueryStringAsync<LiftCheckout>(query, "Warehouse", param);
            LiftUsageData = new ObservableCollection<LiftCheckout>(dt);
        }

        /// <summary>
        /// Row shape for the query above: its column aliases are spelled as these property names,
        /// and CheckedOut takes the 1 or 0 from the CASE.
        /// </summary>
        public class LiftCheckout
        {
            public string LiftNumber { get; set; }
            public string Operators { get; set; }
            public bool? CheckedOut { get; set; }
        }
    }
}
