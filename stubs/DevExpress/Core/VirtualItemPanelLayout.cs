// Stand-in for the suite's virtualizing item layout behind DXVirtualItemPanel
// (DevExpress.Maui.Core.Internal): items stand one after another along one axis; only those in the
// viewport get a view, made once per item by the factory, bound, measured and arranged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core.Internal {
    public interface IDXScrollView {
        double ScrollX { get; }
        double ScrollY { get; }
        double ViewportWidth { get; }
        double ViewportHeight { get; }
        void ScrollTo(double x, double y);
    }

    public interface IDXScrollInfo {
        double ViewportWidth { get; }
        double ViewportHeight { get; }
        double OffsetX { get; }
        double OffsetY { get; }
        double ExtentWidth { get; }
        double ExtentHeight { get; }
        void ScrollTo(double x, double y);
        void ScrollTo(int index);
        void MakeVisible(int index);
        void SetScrollView(IDXScrollView scrollView);
    }

    public enum DXScrollToPosition { Start, MakeVisible }

    public class VisibleElement {
        public int Index { get; internal set; }
        public View View { get; internal set; }
        public Rect Bounds { get; internal set; }
    }

    public class VisibleElementCollection : Collection<VisibleElement> { }

    class DXVirtualItemPanelLayout {
        const double EstimatedItemSize = 48;
        readonly Action<VisibleElement> viewRealized;
        readonly Dictionary<int, VisibleElement> realized = new();
        readonly List<double> sizes = new();
        double zoom = 1, viewport;

        public DXVirtualItemPanelLayout(Action<VisibleElement> viewRealized) {
            this.viewRealized = viewRealized;
        }

        public bool IsVertical { get; set; } = true;
        public int ItemsCount { get; set; }
        public Func<int, (object item, int itemType)> ItemGetter { get; set; }
        public Func<(object item, int itemType), View> ViewFactory { get; set; }
        public Action<View, object> ViewBinding { get; set; }
        public Point Offset { get; set; }
        public VisibleElementCollection VisibleElements { get; } = new();

        double MainOffset => IsVertical ? Offset.Y : Offset.X;

        /// <summary>
        /// An item not measured yet counts as the mean of those measured.
        /// </summary>
        double SizeOf(int index) {
            if(index < sizes.Count && !double.IsNaN(sizes[index])) return sizes[index];
            double sum = 0; int n = 0;
            foreach(var s in sizes) if(!double.IsNaN(s)) { sum += s; n++; }
            return n == 0 ? EstimatedItemSize * zoom : sum / n;
        }
        double StartOf(int index) {
            double pos = 0;
            for(int i = 0; i < index; i++) pos += SizeOf(i);
            return pos;
        }

        public Size Measure(double width, double height) {
            while(sizes.Count < ItemsCount) sizes.Add(double.NaN);
            if(sizes.Count > ItemsCount) sizes.RemoveRange(ItemsCount, sizes.Count - ItemsCount);
            viewport = IsVertical ? height : width;
            double cross = IsVertical ? width : height;
            VisibleElements.Clear();
            double pos = 0;
            for(int i = 0; i < ItemsCount; i++) {
                if(pos > MainOffset + viewport) { pos += SizeOf(i); continue; }
                double size = SizeOf(i);
                if(pos + size >= MainOffset) {
                    var element = Realize(i);
                    var measured = IsVertical ? ((IView)element.View).Measure(cross, double.PositiveInfinity) : ((IView)element.View).Measure(double.PositiveInfinity, cross);
                    size = sizes[i] = (IsVertical ? measured.Height : measured.Width) * zoom;
                    element.Bounds = IsVertical ? new Rect(0, pos, cross, size) : new Rect(pos, 0, size, cross);
                    VisibleElements.Add(element);
                }
                pos += size;
            }
            return IsVertical ? new Size(width, pos) : new Size(pos, height);
        }

        VisibleElement Realize(int index) {
            var source = ItemGetter(index);
            if(!realized.TryGetValue(index, out var element)) {
                element = realized[index] = new VisibleElement { Index = index, View = ViewFactory(source) };
                viewRealized(element);
            }
            ViewBinding?.Invoke(element.View, source.item);
            element.View.Scale = zoom;
            return element;
        }

        public void ArrangeChildren(Size size) {
            foreach(var element in VisibleElements)
                ((IView)element.View).Arrange(element.Bounds.Offset(-Offset.X, -Offset.Y));
        }

        public void ScrollTo(int index, out Point offset, DXScrollToPosition position) {
            double start = StartOf(index), main = start;
            if(position == DXScrollToPosition.MakeVisible) {
                double end = start + SizeOf(index);
                main = start < MainOffset ? start : end > MainOffset + viewport ? end - viewport : MainOffset;
            }
            offset = IsVertical ? new Point(Offset.X, main) : new Point(main, Offset.Y);
        }

        /// <summary>
        /// Scales the items and keeps the content under the focus point where it is.
        /// </summary>
        public void Zoom(double scale, Point focusPointInViewport, out Point newOffset) {
            zoom *= scale;
            for(int i = 0; i < sizes.Count; i++) sizes[i] *= scale;
            newOffset = new Point((Offset.X + focusPointInViewport.X) * scale - focusPointInViewport.X,
                (Offset.Y + focusPointInViewport.Y) * scale - focusPointInViewport.Y);
        }

        /// <summary>
        /// Forgets the measured sizes; a full clear also drops the views made so far.
        /// </summary>
        public void Clear(bool full) {
            VisibleElements.Clear();
            sizes.Clear();
            if(full) realized.Clear();
        }
    }
}
