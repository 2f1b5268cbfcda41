/*
 * Public and internal enumerations that configure the grid: selection, editor triggers, column
 * generation, sorting, best-fit measuring, swipe and fixed placement, plus internal editing and
 * swipe actions and string identifiers. Several enums declare an alias that shares a value with
 * another member, so code that switches on or compares either name gets the same result. Members
 * after an alias without an explicit value continue numbering from the alias.
 */
using System;
using System.ComponentModel;

namespace DevExpress.Maui.DataGrid
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }
    public enum ExportColumnHeaderMode
    {
        OnlyFirstPage,
        EachPage,
        Never,
    }
    /// <summary>
    /// Default is an alias of Never (0), so Tap is 1, TapSelectedRow is 2 and DoubleTap is 3.
    /// </summary>
    public enum EditorShowMode
    {
        Never,
        Default = Never,
        Tap,
        TapSelectedRow,
        DoubleTap,
    }
    public enum AutoGenerateColumnsMode
    {
        Auto,
        Default = Auto,
        Add,
        Replace,
        None
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Obsolete("This member is obsolete since v24.1 and may stop working in upcoming releases.")]
    public enum RestoreCollectionsMode
    {
        Reset,
        Apply,
    }
    /// <summary>
    /// Values are powers of two so styles combine: Bold | Italic is 3, and Regular (0) means no
    /// flag is set.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikethrough = 8
    }
    public enum GridSortMode {
        Single,
        Multiple
    }
    public enum BestFitMode {
    Cells,
    Data = Cells,
    Header,
    All,
    }
    public enum DataGridElement {
        ColumnHeader,
        Header = ColumnHeader,
        Row,
        GroupRow,
        TotalSummary
    }
    /// <summary>
    /// None, Start, End and Both get 0, 1, 2 and 3 implicitly, so Both equals Start | End and
    /// HasFlag works for either side.
    /// </summary>
    [Flags]
    public enum FullSwipeMode {
        None,
        Start,
        End,
        Both
    }
    public enum FixedStyle {
        None,
        Start,
        End
    }
}

namespace DevExpress.Maui.DataGrid
{
    internal enum EditingRowAction
    {
        Apply,
        Cancel
    }
    internal enum SwipeButtonLocation {
        Start,
        End
    }
    internal enum BestFitMeasureMode
    {
        Fast,
        Content = Fast,
        Full,
    }
    /// <summary>
    /// Members number sequentially from 0, so inserting one in the middle shifts the numeric value
    /// of every later identifier.
    /// </summary>
    public enum GridStringId: int {
        GridOutlookIntervals,
        [EditorBrowsable(EditorBrowsableState.Never)]
        EditorFormPage_Save,
        [EditorBrowsable(EditorBrowsableState.Never)]
        EditorFormPage_EditValues,
        TotalSummaryDisplayFormat,
        GroupSummaryCountDisplayFormat,
        GroupCaptionDisplayFormat,
        GroupSummaryShortDisplayFormat,
        GroupSummaryDisplayFormat,
        GroupIntervalYearDisplayFormat,
        GroupIntervalMonthDisplayFormat,
        Caption_SummaryNone,
        Caption_SummarySum,
        Caption_SummaryMin,
        Caption_SummaryMax,
        Caption_SummaryCount,
        Caption_SummaryAverage,
        Caption_SummaryCustom
    }
}
