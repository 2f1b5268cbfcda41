/*
 * Loads one day's warehouse progress counts from SQL Server and exposes them as four collections
 * of labelled values for the view's XAML donut charts. The constructor stores the date and starts
 * the asynchronous load, then makes the view its own binding context. A single batch returns one
 * aggregate row per area: zone pick checkoffs, packing orders, stock order lines, and bulk plus
 * tower requests. Each row is turned into a collection of DonutItem entries. Change notifications
 * are then raised by name, because the collection properties do not raise them on their own.
 */
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Maui.Alerts;
using DevExpress.Maui.Charts;
using DevExpress.Maui.Core;
using Microsoft.Data.SqlClient;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using PortalApp.Services;

namespace PortalApp.ReportViews;

public partial class ProductivityOverviewView : ContentView
{
    /// <summary>
    /// Set only in the constructor, before the load starts, so the query always uses the date the
    /// view was created with.
    /// </summary>
    private DateTime SelectedDate;
    /// <summary>
    /// Each getter builds a new array on every read. The three palettes share the same blue and
    /// green, and the three- and four-color palettes add red and amber.
    /// </summary>
    public Color[] ColorPaletteTwo => new Color[]
    {
        Color.FromRgb(75, 120, 200),
        Color.FromRgb(75, 180, 120),
    };
    public Color[] ColorPaletteThree => new Color[]
    {
        Color.FromRgb(75, 120, 200),
        Color.FromRgb(200, 75, 75),
        Color.FromRgb(75, 180, 120),
    };
    public Color[] ColorPaletteFour => new Color[]
    {
        Color.FromRgb(75, 120, 200),
        Color.FromRgb(75, 180, 120),
        Color.FromRgb(225, 193, 7),
        Color.FromRgb(200, 75, 75)
    };
    /// <summary>
    /// These stay null until a load succeeds, and they are replaced rather than edited in place.
    /// </summary>
    public ObservableCollection<DonutItem> PickProg
    {
        get; set;
    }
    public ObservableCollection<DonutItem> PackProg
    {
        get; set;
    }
    public ObservableCollection<DonutItem> LineProg
    {
        get; set;
    }
    public ObservableCollection<DonutItem> ReqProg
    {
        get; set;
    }
    public ProductivityOverviewView(DateTime date)
    {
        InitializeComponent();
        SelectedDate = date;
        // GetData runs synchronously until its first await, so the bindings are usually attached
        // before any results arrive, and the later notifications fill the charts.
        GetData();
        BindingContext = this;
    }
    /// <summary>
    /// Being async void, the constructor cannot await it and no exception reaches the caller. Query
    /// failures are handled inside the catch.
    /// </summary>
    private async void GetData()
    {
        // The yyyyMMdd form is the unseparated format SQL Server reads as a date regardless of
        // language settings. The CAST ... AS DATE filters compare it to the date part only.
        SqlParameter[] parameters =
        {
            new SqlParameter("@date", SelectedDate.ToString("yyyyMMdd"))
        };
        DataSet checkoffStats;
        try
        {
            // Each statement aggregates without GROUP BY, so each returns exactly one row even
            // when no records match. COUNT yields 0 rather than NULL, which lets the Field<int>
            // reads below succeed.
            checkoffStats = await SqlDataProvider.GetDataSetFromQueryStringAsync(@"
            USE warehouse;
            SELECT 
                COUNT(CASE WHEN orderStatus = 'Incomplete' THEN 1 ELSE NULL END) AS incomplete,
                COUNT(CASE WHEN orderStatus = 'Claimed' THEN 1 ELSE NULL END) AS claimed,
                COUNT(CASE WHEN orderStatus = 'Complete' THEN 1 ELSE NULL END) AS complete
            FROM whsZoneCompleteCheckoff
            WHERE orderDate = @date;

            SELECT 
                COUNT(CASE WHEN orderStatus = 'Packed' THEN 1 ELSE NULL END) AS packed,
                COUNT(CASE WHEN orderStatus = 'Complete' THEN 1 ELSE NULL END) AS confirmed,
                COUNT(CASE WHEN orderStatus = 'Claimed' THEN 1 ELSE NULL END) AS claimed,
                COUNT(CASE WHEN orderStatus = 'Incomplete' THEN 1 ELSE NULL END) AS incomplete
            FROM whsPackingOrders
            WHERE orderDate = @date;

            SELECT 
                COUNT(CASE WHEN pickConfirmed = 1 AND confirmed = 0 THEN 1 ELSE NULL END) AS picked,
                COUNT(CASE WHEN pickConfirmed = 1 AND confirmed = 1 THEN 1 ELSE NULL END) AS packed,
                COUNT(CASE WHEN pickConfirmed = 0 AND confirmed = 0 THEN 1 ELSE NULL END) AS incomplete
            FROM stockOrderCheckoff
            WHERE pickDate = @date;

            WITH bulkReqs AS (
                SELECT *
                FROM overstockRequests
                WHERE CAST(dateRequested AS DATE) = @date
            ),
            towerReqs AS (
                SELECT *
                FROM whsOrderRequests
                WHERE CAST(requestDateTime AS DATE) = @date
            )
            SELECT
                (SELECT COUNT(CASE WHEN isFulfilled = 1 THEN 1 ELSE NULL END) FROM bulkReqs) AS bulkRequests,
                (SELECT COUNT(CASE WHEN complete = 1 THEN 1 ELSE NULL END) FROM towerReqs) AS towerRequests,
                (SELECT COUNT(CASE WHEN isFulfilled = 0 THEN 1 ELSE NULL END) FROM bulkReqs) + (SELECT COUNT(CASE WHEN complete = 0 THEN 1 ELSE NULL END) FROM towerReqs) AS incomplete;
        ", "Warehouse", parameters);
        }
        catch (Exception)
        {
            // On failure the collections keep their previous values, null on first load, and no
            // notification is raised.
            return;
        }
        // The table indexes follow the statement order in the batch, so reordering the SQL changes
        // which row feeds which chart.
        var PickRow = checkoffStats.Tables[0].Rows[0];
        var PackRow = checkoffStats.Tables[1].Rows[0];
        var LineRow = checkoffStats.Tables[2].Rows[0];
        var ReqsRow = checkoffStats.Tables[3].Rows[0];
        PickProg = new ObservableCollection<DonutItem>
        {
            new DonutItem
            {
                Label = "Claimed",
                Value = PickRow.Field<int>("claimed") | 0
            },
            new DonutItem
            {
                Label = "Incomplete",
                Value = PickRow.Field<int>("incomplete") | 0
            },
            new DonutItem
            {
                Label = "Complete",
                Value = PickRow.Field<int>("complete") | 0
            },
        };
        PackProg = new ObservableCollection<DonutItem>
        {
            new DonutItem
            {
                Label = "Packed",
                Value = PackRow.Field<int>("packed") | 0
            },
            new DonutItem
            {
                Label = "Confirmed",
                Value = PackRow.Field<int>("confirmed") | 0
            },
            new DonutItem
            {
                Label = "Claimed",
                Value = PackRow.Field<int>("claimed") | 0
            },
            new DonutItem
            {
                Label = "Incomplete",
                Value = PackRow.Field<int>("incomplete") | 0
            },
        };
        // The slice labelled Confirmed reads the column named packed, which counts lines with both
        // pickConfirmed and confirmed set to 1.
        LineProg = new ObservableCollection<DonutItem>
        {
            new DonutItem
            {
                Label = "Picked",
                Value = LineRow.Field<int>("picked") | 0
            },
            new DonutItem
            {
                Label = "Confirmed",
                Value = LineRow.Field<int>("packed") | 0
            },
            new DonutItem
            {
                Label = "Incomplete",
                Value = LineRow.Field<int>("incomplete") | 0
            },
        };
        // Incomplete combines both request sources. For example, 3 unfulfilled bulk requests plus
        // 2 incomplete tower requests give a slice of 5.
        ReqProg = new ObservableCollection<DonutItem>
        {
            new DonutItem
            {
                Label = "Tower",
                Value = ReqsRow.Field<int>("towerRequests") | 0
            },
            new DonutItem
            {
                Label = "Bulk",
                Value = ReqsRow.Field<int>("bulkRequests") | 0
            },
            new DonutItem
            {
                Label = "Incomplete",
                Value = ReqsRow.Field<int>("incomplete") | 0
            },
        };
        // The names must match the property names exactly, or the bound charts will not refresh.
        this.OnPropertyChanged("PickProg");
        this.OnPropertyChanged("PackProg");
        this.OnPropertyChanged("LineProg");
        this.OnPropertyChanged("ReqProg");
    }
    /// <summary>
    /// Value is a double, so the int counts widen on assignment. DisplayText for Label "Claimed"
    /// and Value 12 reads "Claimed: 12".
    /// </summary>
    public class DonutItem
    {
        public string Label { get; set; }
        public double Value { get; set; }
        public string DisplayText => $"{Label}: {Value}"; // combined label + value
    }
}
