/*
 * Android handler that creates the native grid control for a DataGridView, wraps it in a
 * controller that it hands to the view, and pushes the view's settings into the control through
 * ModelFactory.UpdateSettings. UpdateNativeView repeats that push later, but only after the native
 * control exists.
 */
using Android.Content;
using Android.Runtime;
using DevExpress.Android.Grid;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using DevExpress.Maui.DataGrid.Android.Internal;
using DevExpress.Maui;
using DevExpress.Maui.Core;
using Microsoft.Maui.Handlers;
using Microsoft.Maui;

namespace DevExpress.Maui.DataGrid.Internal
{
    public class DataGridViewHandler : ViewHandler<DataGridView, GridControl>
    {
        /// <summary>
        /// Built on the base view mapper with no extra entries, so only common view properties are
        /// mapped here and grid settings travel through UpdateSettings.
        /// </summary>
        static PropertyMapper<IView, ViewHandler> Mapper = new PropertyMapper<IView, ViewHandler>(ViewHandler.ViewMapper) { };

        public DataGridViewHandler() : base(Mapper)
        {
        }

        GridControl gridControl;
        bool isViewCreated;

        protected override GridControl CreatePlatformView()
        {
            gridControl = new GridControl(this.Context);
            var controller = new GridViewController(gridControl);
            VirtualView.SetGridView(controller);

            ModelFactory.UpdateSettings(VirtualView, gridControl, this.Context);
            isViewCreated = true;
            return gridControl;
        }

        internal void UpdateNativeView()
        {
            if(isViewCreated)
                ModelFactory.UpdateSettings(VirtualView, gridControl, this.Context);
        }

        /// <summary>
        /// Creates the cache on first request and stores it on the view so later calls reuse it; if
        /// the stored object is of another type, the as cast yields null.
        /// </summary>
        internal static FreeTemplatedViewsCache GetFreeTemplatedViewsCache(DataGridView dataGridView)
        {
            if (dataGridView.FreeTemplatedViewsCache != null)
                return dataGridView.FreeTemplatedViewsCache as FreeTemplatedViewsCache;
            var result = new FreeTemplatedViewsCache();
            dataGridView.FreeTemplatedViewsCache = result;
            return result;
        }
    }
}
