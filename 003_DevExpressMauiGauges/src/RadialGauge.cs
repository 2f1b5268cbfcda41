/*
 * Draws a radial gauge as two stacked SkiaSharp canvases, a background layer below any content
 * view and an indicator layer above it, with the scales kept in an observable collection. Arrange
 * gathers the angle span of all scales, and drawing maps that span onto the canvas so each scale
 * is laid out and drawn inside the one before it. A dispatcher timer repaints the indicator layer
 * while animations run and stops once their end time passes and no endless loop is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Licensing;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Gauges.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using SkiaSharp.Views.Maui.Handlers;
using ContentPropertyAttribute = Microsoft.Maui.Controls.ContentPropertyAttribute;

namespace DevExpress.Maui.Gauges {
    [ContentProperty(nameof(Scales))]
    [DXLicenseMAUI]
    public partial class RadialGauge : Core.DXBorder {
        /// <summary>
        /// Any change re-measures the gauge, since it decides whether MeasureCore returns a square.
        /// </summary>
        public static readonly BindableProperty StretchToFitProperty =
            BindableProperty.Create(nameof(StretchToFit), typeof(bool), typeof(RadialGauge), true, BindingMode.OneWay,
            propertyChanged: (x, _, _) => ((RadialGauge)x).InvalidateMeasure(true));
        internal static readonly float Density;
        static RadialGauge()
        {
            Density = (float)DeviceDisplay.Current.MainDisplayInfo.Density;
            DevExpressHandlers.TryAddHandler<RadialGauge, Core.Internal.DXViewBaseHandler>();
            DevExpressHandlers.TryAddHandler<SKCanvasView, SKCanvasViewHandler>();
        }

        DevExpress.Maui.Mvvm.DXObservableCollection<RadialScale> ScalesCore { get; }
        internal SKCanvasView BackgroundCanvas { get; }
        internal SKCanvasView IndicatorsCanvas { get; }

        public bool StretchToFit {
            get { return (bool)GetValue(StretchToFitProperty); }
            set { SetValue(StretchToFitProperty, value); }
        }
        public ObservableCollection<RadialScale> Scales { get { return ScalesCore; } }

        /// <summary>
        /// A 1:1 ratio holds until the first arrange computes one from the scales' angles.
        /// </summary>
        public RadialGauge() {
            widthToHeightRatio = 1;
            BackgroundCanvas = new SKCanvasView() { InputTransparent = true };
            IndicatorsCanvas = new SKCanvasView() { InputTransparent = true };
            ScalesCore = new();
            
            BackgroundCanvas.PaintSurface += OnPaintBackground;
            IndicatorsCanvas.PaintSurface += OnPaintIndicators;

            // One below and one above the default z-index, so content left at the default ends up
            // between the two layers.
            BackgroundCanvas.ZIndex = (int)VisualElement.ZIndexProperty.DefaultValue - 1;
            IndicatorsCanvas.ZIndex = (int)VisualElement.ZIndexProperty.DefaultValue + 1;

            VisualChildrenCore.Add(BackgroundCanvas);
            VisualChildrenCore.Add(IndicatorsCanvas);

            // Keeps the logical children in step with the collection, so scales added or removed
            // later join or leave the element tree.
            ScalesCore.ItemsAdded += (_, e) => {
                foreach (var item in e.Items) {
                    LogicalChildrenCore.Add(item);
                }
            };
            ScalesCore.ItemsRemoved += (_, e) => {
                foreach (var item in e.Items) {
                    LogicalChildrenCore.Remove(item);
                }
            };

            MauiReflection.Element.SetValueFromRenderer(this, View.MinimumHeightRequestProperty, 16d);
            MauiReflection.Element.SetValueFromRenderer(this, View.MinimumWidthRequestProperty, 16d);
        }

        public void Invalidate() {
            foreach (var scale in ScalesCore) {
                scale.UserInvalidate();
            }
        }
        /// <summary>
        /// Each scale's span is read in both directions, so a negative SweepAngle still widens the
        /// range correctly.
        /// </summary>
        protected override void ArrangeCore(Rect bounds) {
            double newStartAngle = double.MaxValue;
            double newEndAngle = double.MinValue;
            foreach (var scale in Scales) {
                newStartAngle = Math.Min(newStartAngle, scale.StartAngle);
                newStartAngle = Math.Min(newStartAngle, scale.StartAngle + scale.SweepAngle);
                newEndAngle = Math.Max(newEndAngle, scale.StartAngle + scale.SweepAngle);
                newEndAngle = Math.Max(newEndAngle, scale.StartAngle);
            }
            widthToHeightRatio = Utils.GetRatio(newStartAngle, newEndAngle);
            startAngle = newStartAngle;
            endAngle = newEndAngle;
            ArrangeChild(BackgroundCanvas, bounds);
            if (ContentConnector.ActualView is View v) {
                ArrangeChild(v, bounds);
            }
            ArrangeChild(IndicatorsCanvas, bounds);
        }
        /// <summary>
        /// With StretchToFit, a 300x200 size returns 200x200. If only one side is infinite, the
        /// finite side is still used. Only when both are infinite does it fall back to the
        /// content's size.
        /// </summary>
        protected override Size MeasureCore(Size s) {
            Size result = new();
            Size contentResult = new();
            if (ContentConnector.ActualView is View v) {
                contentResult = MeasureChild(v, s);
            }
            result.Width = Math.Max(result.Width, contentResult.Width);
            result.Height = Math.Max(result.Height, contentResult.Height);
            if (StretchToFit) {
                double side = Math.Min(s.Width, s.Height);
                if (!double.IsPositiveInfinity(side))
                    return new(side, side);
            }
            return result;
        }

        DateTime animationsEndTime;
        internal DateTime AnimationsEndTime {
            get => animationsEndTime;
            // The end time only moves later, so a shorter animation started during a longer one
            // cannot cut it short.
            set {
                if (value > animationsEndTime)
                    animationsEndTime = value;
                // Only one timer runs: later calls just extend the end time.
                if (ticker != null)
                    return;
                ticker = Dispatcher.CreateTimer();
                // An 8 ms interval asks for about 120 repaints per second.
                ticker.Interval = TimeSpan.FromMilliseconds(8);
                // The tick is wired through a WeakEventHandler, which is also given the code that
                // detaches it from the timer.
                ticker.Tick += new WeakEventHandler<RadialGauge, EventArgs, EventHandler>(this,
                    (x, s, e) => x.OnAnimationTick(s, e), (wh, x) => ((IDispatcherTimer)x).Tick -= wh.Handler,
                    wh => new EventHandler(wh.OnEvent)).Handler;
                ticker.IsRepeating = true;
                ticker.Start();
            }
        }
        IDispatcherTimer? ticker;
        bool isInfiniteLoop;
        double widthToHeightRatio;
        double startAngle, endAngle;

        /// <summary>
        /// The flags are tested separately, so both layers can be repainted in one call. The
        /// default repaints only the indicators, which is all an animation tick needs.
        /// </summary>
        internal void InvalidateCanvas(CanvasToInvalidate canvasToInvalidate = CanvasToInvalidate.Indicators) {
            if (canvasToInvalidate.HasFlag(CanvasToInvalidate.Background))
                BackgroundCanvas.InvalidateSurface();
            if (canvasToInvalidate.HasFlag(CanvasToInvalidate.Indicators))
                IndicatorsCanvas.InvalidateSurface();
        }
        internal void AbortAnimations() {
            isInfiniteLoop = false;
            // The stored end time is cleared first, because the setter would otherwise keep a
            // later end time. Setting Now then makes the next tick stop the timer.
            animationsEndTime = DateTime.MinValue;
            AnimationsEndTime = DateTime.Now;
        }
        internal void StartAnimations() {
            isInfiniteLoop = true;
        }
        void OnAnimationTick(object? sender, EventArgs e) {
            InvalidateCanvas();

            // Keeps ticking while isInfiniteLoop is set, until AbortAnimations clears it.
            if (DateTime.Now <= animationsEndTime || isInfiniteLoop)
                return;
            ticker!.Stop();
            ticker = null;
        }
        /// <summary>
        /// Samples the unit circle one degree at a time over the span to find the box of the
        /// visible arc. It then scales and shifts that box onto rect and returns where the full
        /// circle lands. For 180 to 360, the arc's box is (-1,0,1,1), so the circle is rect.Width
        /// wide and twice rect.Height tall, with its upper half filling rect.
        /// </summary>
        internal static SKRect GetRectForAngles(double startAngle, double endAngle, SKRect rect) {
            double minX, maxX, minY, maxY;
            minX = minY = 1;
            maxX = maxY = -1;
            for (double i = startAngle; i <= endAngle; i++) {
                // Using 360 minus the angle flips the y direction to match screen coordinates,
                // where y grows downward.
                var (y, x) = Math.SinCos((360 - i) / 180 * Math.PI);
                minX = Math.Min(minX, x);
                maxX = Math.Max(maxX, x);
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }
            var resultRect = new SKRect((float)minX, (float)minY, (float)maxX, (float)maxY);
            var ratioW = rect.Width / resultRect.Width;
            var ratioH = rect.Height / resultRect.Height;
            var translateX = rect.MidX - ratioW * resultRect.MidX;
            // Adding here, not subtracting, matches the flipped y axis.
            var translatey = rect.MidY + ratioH * resultRect.MidY;
            var m = SKMatrix.CreateScaleTranslation(ratioW, ratioH, translateX, translatey);
            return m.MapRect(new SKRect(-1, -1, 1, 1));
        }
        void Draw(SKCanvas canvas, Action<RadialScale> drawAction) {
            canvas.Clear(SKColors.Transparent);
            canvas.GetDeviceClipBounds(out var skClipBounds);
            var viewBounds = Utils.GetBoundsWithRatio(skClipBounds, (float)widthToHeightRatio);
            var bounds = GetRectForAngles(startAngle, endAngle, viewBounds);
            foreach (var scale in Scales) {
                scale.Layout(bounds);
                drawAction(scale);
                // Each scale's ContentSize is scaled by Density, which converts device-independent
                // units into the canvas's pixels. The next scale is then laid out inside the
                // padded bounds.
                bounds = bounds.WithPadding(new(scale.ContentSize * Density));
            }
        }
    }
}
