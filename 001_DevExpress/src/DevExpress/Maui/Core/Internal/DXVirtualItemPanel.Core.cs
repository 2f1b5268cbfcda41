/*
 * Virtualizing item panel that forwards its orientation, item count, item getter, view factory and
 * view binding to a DXVirtualItemPanelLayout, and invalidates measure after each change. Measure
 * records the viewport and asks the layout for the content extent. Arrange lets the layout place
 * children, then pushes the current offset to the attached scroll view. Scrolling flows both ways:
 * the scroll view sets Offset through IDXScrollInfo, which triggers a new measure, and the panel
 * moves the scroll view through ScrollTo(x, y).
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Maui.Core.Internal
{
    [DevExpress.Licensing.DXLicenseMAUI]
    public partial class DXVirtualItemPanel : DXViewBase, IDXScrollInfo
    {
        readonly DXVirtualItemPanelLayout layout;

        public ObservableCollection<Microsoft.Maui.Controls.VisualElement> Children => VisualChildrenCore;

        public bool IsVertical
        {
            get => layout.IsVertical;
            set
            {
                layout.IsVertical = value;
                InvalidateMeasure(false);
            }
        }

        public int ItemsCount
        {
            get => layout.ItemsCount;
            set
            {
                layout.ItemsCount = value;
                InvalidateMeasure(false);
            }
        }

        public Func<int, (object item, int itemType)> ItemGetter
        {
            get => layout.ItemGetter;
            set
            {
                layout.ItemGetter = value;
                InvalidateMeasure(false);
            }
        }

        public Func<(object item, int itemType), Microsoft.Maui.Controls.View> ViewFactory
        {
            get => layout.ViewFactory;
            set
            {
                layout.ViewFactory = value;
                // Views built by the old factory are discarded, and the offset and scroll position
                // go back to the origin.
                Clear();
                InvalidateMeasure(false);
            }
        }

        public Action<Microsoft.Maui.Controls.View, object> ViewBinding
        {
            get => layout.ViewBinding;
            set
            {
                layout.ViewBinding = value;
                InvalidateMeasure(false);
            }
        }

        /// <summary>
        /// Stays -1 until the first measure records a real viewport.
        /// </summary>
        internal double ViewportWidth { get; private set; } = -1;
        internal double ViewportHeight { get; private set; } = -1;

        internal VisibleElementCollection VisibleElements => layout.VisibleElements;

        Point Offset
        {
            get => layout.Offset;
            set
            {
                // Negative coordinates are clamped to zero, so (-5, 30) becomes (0, 30). An
                // unchanged offset skips the remeasure, so a scroll view reporting back the
                // position pushed in ArrangeCore causes no extra measure.
                var newOffset = new Point(Math.Max(0, value.X), Math.Max(0, value.Y));
                if (Offset == newOffset) return;
                layout.Offset = newOffset;
                InvalidateMeasure(false);
            }
        }

        double ExtentWidth { get; set; }
        double ExtentHeight { get; set; }

        IDXScrollView ScrollView { get; set; }

        public DXVirtualItemPanel()
        {
            // The layout hands each view it creates to this callback, which adds it to Children.
            this.layout = new DXVirtualItemPanelLayout(x => Children.Add(x.View));
        }

        internal void ScrollTo(int index)
        {
            // The layout computes the offset that puts the item at the start. Setting Offset
            // remeasures, and ArrangeCore then moves the scroll view there.
            layout.ScrollTo(index, out var scrollOffset, DXScrollToPosition.Start);
            Offset = scrollOffset;
        }

        internal void ScrollIntoView(int index, double dx, double dy)
        {
        }

        internal void MakeVisible(int index)
        {
            layout.ScrollTo(index, out var scrollOffset, DXScrollToPosition.MakeVisible);
            Offset = scrollOffset;
        }

        internal void ScrollTo(double x, double y)
        {
            // Does nothing without a scroll view, or when it already sits at (x, y).
            if (ScrollView == null || ScrollView.ScrollX == x && ScrollView.ScrollY == y) return;
            ScrollView.ScrollTo(x, y);
        }

        internal void Zoom(double scale, Point focusPointInViewport)
        {
            layout.Zoom(scale, focusPointInViewport, out var newOffset);
            // Layout state may change even when the offset does not, so a remeasure is forced
            // here. A changed offset remeasures through the Offset setter.
            if (Offset == newOffset)
                InvalidateMeasure(false);
            else Offset = newOffset;
        }

        internal void Zoom(double scale)
        {
            // Zooms around the viewport centre; a 400 x 800 viewport gives the focus point (200,
            // 400).
            Zoom(scale, new Point(ViewportWidth / 2, ViewportHeight / 2));
        }

        internal void Clear()
        {
            // Children and layout state are dropped before the offset is reset and the scroll view
            // is sent back to (0, 0).
            Children.Clear();
            layout.Clear(true);
            Offset = Point.Zero;
            ScrollTo(0, 0);
        }

        protected override Size MeasureCore(Size s)
        {
            ViewportWidth = s.Width;
            ViewportHeight = s.Height;
            // With nothing to show, the extent is zero along the scroll axis and matches the
            // viewport across it. The offset resets and the panel measures as empty.
            if(ItemGetter == null || ItemsCount == 0 || ViewFactory == null)
            {
                ExtentWidth = IsVertical ? ViewportWidth : 0;
                ExtentHeight = IsVertical ? 0 : ViewportHeight;
                Offset = Point.Zero;
                return Size.Zero;
            }

            // An attached scroll view's viewport overrides the size constraint passed in.
            if(ScrollView != null)
            {
                ViewportWidth = ScrollView.ViewportWidth;
                ViewportHeight = ScrollView.ViewportHeight;
            }
            // An unbounded constraint falls back to the screen size, so the layout always gets a
            // finite viewport.
            ViewportWidth = double.IsInfinity(ViewportWidth) ? DisplayHelper.CurrentScreenWidth : ViewportWidth;
            ViewportHeight = double.IsInfinity(ViewportHeight) ? DisplayHelper.CurrentScreenHeight : ViewportHeight;
            var extent = layout.Measure(ViewportWidth, ViewportHeight);
            ExtentWidth = extent.Width;
            ExtentHeight = extent.Height;
            return extent;
        }

        protected override void ArrangeCore(Rect bounds)
        {
            layout.ArrangeChildren(bounds.Size);
            CorrectOffsetIfNeeded();
            // Brings the scroll view in line with the offset once children are placed.
            ScrollTo(Offset.X, Offset.Y);
        }

        void OnOrientationChanged()
        {
            layout.Clear(false);
            InvalidateMeasure(false);
        }

        void IDXScrollInfo.ScrollTo(double x, double y)
        {
            // The position reported by the scroll view goes through the clamping Offset setter.
            Offset = new Point(x, y);
        }

        void IDXScrollInfo.ScrollTo(int index)
        {
            ScrollTo(index);
        }

        void IDXScrollInfo.MakeVisible(int index)
        {
            MakeVisible(index);
        }

        void IDXScrollInfo.SetScrollView(IDXScrollView scrollView)
        {
            ScrollView = scrollView;
        }

        double IDXScrollInfo.ViewportWidth => ViewportWidth;
        double IDXScrollInfo.ViewportHeight => ViewportHeight;

        double IDXScrollInfo.OffsetX => Offset.X;
        double IDXScrollInfo.OffsetY => Offset.Y;

        double IDXScrollInfo.ExtentWidth => ExtentWidth;
        double IDXScrollInfo.ExtentHeight => ExtentHeight;
    }
}
