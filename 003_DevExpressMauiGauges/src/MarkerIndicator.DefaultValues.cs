/*
 * Holds the marker indicator's bindable properties, its theme-driven default appearance and the
 * shared default marker shape. That shape is a rounded triangle, built once in the static
 * constructor inside the unit square.
 */
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace DevExpress.Maui.Gauges {
    public partial class MarkerIndicator {
        /// <summary>
        /// Static, so one instance serves all markers; OnRaiseCustomDraw hands out copies of it
        /// rather than this object.
        /// </summary>
        internal static readonly SKPath DefaultMarker;

        static readonly BPRegistrar<MarkerIndicator> builder = new BPRegistrar<MarkerIndicator>();
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(double), typeof(MarkerIndicator), null, BindingMode.OneWay);
        /// <summary>
        /// Position defaults to Outside.
        /// </summary>
        public static readonly BindableProperty PositionProperty = builder.Create(nameof(Position), RadialScaleElementPosition.Outside, mode: BindingMode.OneWay);

        MarkerIndicator.IActualAppearance defaultAppearance;
        internal MarkerIndicator.IActualAppearance DefaultAppearance {
            get => defaultAppearance;
            // SetPropertyHelper.Set receives OnDefaultAppearanceChanged as its callback, which
            // asks the parent scale to redraw its indicators.
            set => SetPropertyHelper.Set(ref defaultAppearance, value, OnDefaultAppearanceChanged);
        }
        internal MarkerIndicator.IActualAppearance ActualAppearance { get; }

        /// <summary>
        /// Builds an equilateral triangle with side about 0.866. After shifting by 0.5, its
        /// vertices are (0.875, 0.067), (0.125, 0.5) and (0.875, 0.933). The corners are rounded
        /// with radius 0.0866, a tenth of the side.
        /// </summary>
        static MarkerIndicator() {
            DefaultMarker = new SKPath();
            var start = new SKPoint(0.375f, -0.4330127f);
            SKPoint end = new SKPoint(-0.375f, 0f), upLast = new SKPoint(0.375f, 0.4330127f);
            var offset = new SKPoint(0.5f, 0.5f);
            start.Offset(offset);
            end.Offset(offset);
            upLast.Offset(offset);
            // Starts at (0.875, 0.5), the middle of the vertical side. Each ArcTo therefore draws
            // a straight run first and then rounds the corner at its first point.
            DefaultMarker.MoveTo(start.X, end.Y);
            DefaultMarker.ArcTo(start, end, 0.08660254f);
            DefaultMarker.ArcTo(end, upLast, 0.08660254f);
            DefaultMarker.ArcTo(upLast, start, 0.08660254f);
            // Close joins the last arc back to the starting point on the vertical side.
            DefaultMarker.Close();
        }
    }
}
