// Stand-in for the control suite's Android grid interfaces (Java interfaces of its native grid)
// that the binding in 004 implements with its invokers or names: each holds the members that the
// binding's Java callbacks call on it.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace DevExpress.Android.Grid.Appearance
{
    [Register("com/devexpress/mivafen/appearance/GridCellContainerAppearance", DoNotGenerateAcw = true)]
    public interface IGridCellContainerAppearance : IJavaObject, IJavaPeerable
    {
        int BackgroundColor { get; }
        int BorderColor { get; }
        int BottomBorderColor { get; }
        int FixedColumnSeparatorWidth { get; }
        int HorizontalLineThickness { get; }
        Rect? Padding { get; }
        int SelectionColor { get; }
        int VerticalLineThickness { get; }
    }

    [Register("com/devexpress/mivafen/appearance/GridTextAppearance", DoNotGenerateAcw = true)]
    public interface IGridTextAppearance : IJavaObject, IJavaPeerable
    {
        int AffixColor { get; }
        int AffixIndent { get; }
        bool AffixIsStrikethrough { get; }
        bool AffixIsUnderlined { get; }
        float AffixTextSize { get; }
        Typeface? AffixTypeface { get; }
        string? Mask { get; }
        char MaskPlaceholderChar { get; }
        string? PrefixText { get; }
        int SelectionTextColor { get; }
        string? SuffixText { get; }
        int TextColor { get; }
        bool TextIsStrikethrough { get; }
        bool TextIsUnderlined { get; }
        float TextSize { get; }
        Typeface? Typeface { get; }
    }
}

namespace DevExpress.Android.Grid.Appearance.Providers
{
    [Register("com/devexpress/dxgrid/appearance/providers/GroupHeaderAppearanceProvider", DoNotGenerateAcw = true)]
    public interface IGroupHeaderAppearanceProvider : IJavaObject, IJavaPeerable
    {
        IGridCellContainerAppearance GroupHeaderAppearance { get; }
        IGridTextAppearance GroupHeaderTextAppearance { get; }
    }

    [Register("com/devexpress/dxgrid/appearance/providers/HeaderAppearanceProvider", DoNotGenerateAcw = true)]
    public interface IHeaderAppearanceProvider : IJavaObject, IJavaPeerable
    {
        IGridTextAppearance GridHeaderTextAppearance { get; }
        IGridCellContainerAppearance HeaderAppearance { get; }
    }
}

namespace DevExpress.Android.Grid.Interfaces
{
    [Register("com/devexpress/mivafen/interfaces/InplaceEditingService", DoNotGenerateAcw = true)]
    public interface IInplaceEditingService : IJavaObject, IJavaPeerable
    {
        int InplaceEditingColumnIndex { get; }
        int InplaceEditingRowIndex { get; }
        DevExpress.Android.Grid.Views.GridCellContainer InplaceEditorContainer { get; }
        bool FinishInplaceEditing(bool p0);
        bool StartInplaceEditing(Context p0, Java.Lang.IRunnable p1, ICellContainerCreator p2, int p3, int p4);
        void Tap(int p0, int p1, float p2, float p3);
    }

    [Register("com/devexpress/mivafen/interfaces/CellContainerCreator", DoNotGenerateAcw = true)]
    public interface ICellContainerCreator : IJavaObject, IJavaPeerable
    {
    }
}

namespace DevExpress.Android.Grid.Providers
{
    [Register("com/devexpress/mivafen/providers/TotalSummaryViewProviderBase", DoNotGenerateAcw = true)]
    public interface ITotalSummaryViewProviderBase : IJavaObject, IJavaPeerable
    {
        View? GetTotalSummaryView(Context? p0, int p1);
    }

    [Register("com/devexpress/mivafen/providers/TotalSummaryViewProvider", DoNotGenerateAcw = true)]
    public interface ITotalSummaryViewProvider : ITotalSummaryViewProviderBase
    {
        bool CanGet(int p0);
    }

    [Register("com/devexpress/mivafen/providers/UpdateProvider", DoNotGenerateAcw = true)]
    public interface IUpdateProvider : IJavaObject, IJavaPeerable
    {
        bool IsLocked { get; }
        void BeginUpdate();
        void EndUpdate();
    }

    [Register("com/devexpress/dxgrid/providers/GridAction", DoNotGenerateAcw = true)]
    public interface IGridAction : IJavaObject, IJavaPeerable
    {
    }

    [Register("com/devexpress/mivafen/providers/DataProvider", DoNotGenerateAcw = true)]
    public interface IDataProvider : IJavaObject, IJavaPeerable
    {
    }
}

namespace DevExpress.Android.Grid.Editform
{
    [Register("com/devexpress/mivafen/editform/TouchCallback", DoNotGenerateAcw = true)]
    public interface ITouchCallback : IJavaObject, IJavaPeerable
    {
    }
}

namespace DevExpress.Android.Grid.Utils
{
    [Register("com/devexpress/dxgrid/utils/ObjectLambda", DoNotGenerateAcw = true)]
    public interface IObjectLambda : IJavaObject, IJavaPeerable
    {
        void Action(Java.Lang.Object p0);
    }

    [Register("com/devexpress/dxgrid/utils/OnGridScrollChangeListener", DoNotGenerateAcw = true)]
    public interface IOnGridScrollChangeListener : IJavaObject, IJavaPeerable
    {
        int SwipeOffset { get; }
        bool IsMotionInsideSwipedContainer(MotionEvent? e);
        void OnActionUp();
        void OnHorizontalOverScroll(float distanceX);
        void OnHorizontalScrollChange(int scrollX);
    }

    [Register("com/devexpress/dxgrid/utils/CascadeUpdateProvider", DoNotGenerateAcw = true)]
    public interface ICascadeUpdateProvider : IJavaObject, IJavaPeerable
    {
        bool CascadeUpdateEnabled { get; set; }
    }

    [Register("com/devexpress/dxgrid/utils/OnSwipeOffsetChangeListener", DoNotGenerateAcw = true)]
    public interface IOnSwipeOffsetChangeListener : IJavaObject, IJavaPeerable
    {
    }
}

namespace DevExpress.Android.Grid.Utils.Providers
{
    using DevExpress.Android.Grid.Appearance;
    using DevExpress.Android.Grid.Models;
    using DevExpress.Android.Grid.Models.Columns;

    [Register("com/devexpress/mivafen/utils/providers/CellAppearanceProvider", DoNotGenerateAcw = true)]
    public interface ICellAppearanceProvider : IJavaObject, IJavaPeerable
    {
        bool IsUpdateShouldRequestCustomCellStyle { get; }
        IGridCellContainerAppearance GetCellAppearance(GridColumnModel? p0);
        IGridTextAppearance GetCellTextAppearance(GridColumnModel? p0);
    }

    [Register("com/devexpress/mivafen/utils/providers/ColumnsProvider", DoNotGenerateAcw = true)]
    public interface IColumnsProvider : IJavaObject, IJavaPeerable
    {
        int ColumnCount { get; }
        int RowWidth { get; }
        int RowsDefinitionsCount { get; }
        DevExpress.Android.Grid.Utils.ColumnInfo GetColumn(int i);
        Kotlin.Pair[] GetHeights(int[]? cellHeights, IItemHeightProvider? itemHeightProvider);
    }

    [Register("com/devexpress/mivafen/utils/providers/GridFooterHeightProvider", DoNotGenerateAcw = true)]
    public interface IGridFooterHeightProvider : IJavaObject, IJavaPeerable
    {
        bool FixedFooterHeight { get; }
        int FooterHeight { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/GridHeaderHeightProvider", DoNotGenerateAcw = true)]
    public interface IGridHeaderHeightProvider : IJavaObject, IJavaPeerable
    {
        bool FixedHeaderHeight { get; }
        int HeaderHeight { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/GroupRowHeightProvider", DoNotGenerateAcw = true)]
    public interface IGroupRowHeightProvider : IJavaObject, IJavaPeerable
    {
        bool FixedGroupRowHeight { get; }
        int GroupRowHeight { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/ItemHeightProvider", DoNotGenerateAcw = true)]
    public interface IItemHeightProvider : IJavaObject, IJavaPeerable
    {
        int DefaultHeight { get; }
        int FixedHeight { get; }
        bool IsFixedHeight { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/LayoutProvider", DoNotGenerateAcw = true)]
    public interface ILayoutProvider : IJavaObject, IJavaPeerable
    {
        int DefaultRowHeight { get; }
        bool DidStructureChanged { get; }
        void FinishDrag();
        void StartDrag(View p0);
    }

    [Register("com/devexpress/mivafen/utils/providers/LoadMoreActionProvider", DoNotGenerateAcw = true)]
    public interface ILoadMoreActionProvider : IJavaObject, IJavaPeerable
    {
        void SendLoadMore();
    }

    [Register("com/devexpress/mivafen/utils/providers/OffsetProvider", DoNotGenerateAcw = true)]
    public interface IOffsetProvider : IJavaObject, IJavaPeerable
    {
        int OffsetX { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/RowHeightProvider", DoNotGenerateAcw = true)]
    public interface IRowHeightProvider : IJavaObject, IJavaPeerable
    {
        bool FixedRowHeight { get; }
        int RowHeight { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/SwipeCacheProvider", DoNotGenerateAcw = true)]
    public interface ISwipeCacheProvider : IJavaObject, IJavaPeerable
    {
        DevExpress.Android.Grid.Utils.SwipeActionsContainerCache ActionsContainerCache { get; }
    }

    [Register("com/devexpress/mivafen/utils/providers/SwipeProvider", DoNotGenerateAcw = true)]
    public interface ISwipeProvider : IJavaObject, IJavaPeerable
    {
        bool AllowEndFullSwipe { get; }
        bool AllowStartFullSwipe { get; }
        bool SwipeEnabled { get; }
        SwipeButtonModel[] GetLeftSwipeButtons();
        SwipeButtonModel[] GetRightSwipeButtons();
    }

    [Register("com/devexpress/dxgrid/utils/providers/ViewPortWidthProvider", DoNotGenerateAcw = true)]
    public interface IViewPortWidthProvider : IJavaObject, IJavaPeerable
    {
    }
}
