// Stand-in for the control suite's Android grid classes (Java classes of its native grid) that the
// binding in 004 and the grid's handler in 002 name: plain peers with nothing of the native grid behind them.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace DevExpress.Android.Grid
{
    /// <summary>
    /// Unlike the other peers here and the bound class, this one carries no Register attribute, so
    /// it names no Java class of the grid.
    /// </summary>
    public class GridControl : ViewGroup
    {
        public GridControl(Context context) : base(context) { }
    }

    [Register("com/devexpress/dxgrid/DXGridViewScrolledEventArgs", DoNotGenerateAcw = true)]
    public class DXGridViewScrolledEventArgs : Java.Lang.Object { }
}

namespace DevExpress.Android.Grid.Models
{
    [Register("com/devexpress/dxgrid/models/GridElement", DoNotGenerateAcw = true)]
    public class GridElement : Java.Lang.Object { }

    [Register("com/devexpress/mivafen/models/SwipeButtonModel", DoNotGenerateAcw = true)]
    public class SwipeButtonModel : Java.Lang.Object { }
}

namespace DevExpress.Android.Grid.Models.Columns
{
    [Register("com/devexpress/mivafen/models/columns/GridColumnModel", DoNotGenerateAcw = true)]
    public class GridColumnModel : Java.Lang.Object { }

    [Register("com/devexpress/mivafen/models/columns/TextColumnModelBase", DoNotGenerateAcw = true)]
    public class TextColumnModelBase : GridColumnModel { }

    [Register("com/devexpress/mivafen/models/columns/CheckBoxColumnModel", DoNotGenerateAcw = true)]
    public class CheckBoxColumnModel : GridColumnModel { }

    [Register("com/devexpress/mivafen/models/columns/ImageColumnModel", DoNotGenerateAcw = true)]
    public class ImageColumnModel : GridColumnModel { }

    [Register("com/devexpress/mivafen/models/columns/TemplateColumnModel", DoNotGenerateAcw = true)]
    public class TemplateColumnModel : GridColumnModel { }
}

namespace DevExpress.Android.Grid.Views
{
    [Register("com/devexpress/dxgrid/views/GridRowViewBase", DoNotGenerateAcw = true)]
    public class GridRowViewBase : ViewGroup
    {
        protected GridRowViewBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("com/devexpress/mivafen/views/GridCellContainer", DoNotGenerateAcw = true)]
    public class GridCellContainer : ViewGroup
    {
        protected GridCellContainer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace DevExpress.Android.Grid.Editform
{
    [Register("com/devexpress/mivafen/editform/GridEditFormViewInfo", DoNotGenerateAcw = true)]
    public class GridEditFormViewInfo : Java.Lang.Object { }
}

namespace DevExpress.Android.Grid.Layout
{
    public sealed class RunnablesQueue
    {
        [Register("com/devexpress/dxgrid/layout/RunnablesQueue$Item", DoNotGenerateAcw = true)]
        public sealed class Item : Java.Lang.Object { }
    }
}

namespace DevExpress.Android.Grid.Utils
{
    [Register("com/devexpress/mivafen/utils/ColumnInfo", DoNotGenerateAcw = true)]
    public class ColumnInfo : Java.Lang.Object { }

    [Register("com/devexpress/mivafen/utils/SwipeActionsContainerCache", DoNotGenerateAcw = true)]
    public class SwipeActionsContainerCache : Java.Lang.Object { }
}

namespace DevExpress.Android.Grid.Utils.Providers
{
    [Register("com/devexpress/dxgrid/utils/providers/ServiceProvider", DoNotGenerateAcw = true)]
    public class ServiceProvider : Java.Lang.Object { }
}
