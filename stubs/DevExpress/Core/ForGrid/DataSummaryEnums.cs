// Stand-in for the core's summary kinds (DevExpress.Maui.Core), which the data grid's summaries and the
// app's summary handlers name.

namespace DevExpress.Maui.Core {
    public enum DataSummaryType { None, Sum, Min, Max, Count, Average, Custom }
    /// <summary>The steps of a custom summary, in the order the data controller runs them.</summary>
    public enum DataSummaryProcess { Start, Calculate, Finalize }
}
