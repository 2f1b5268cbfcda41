// Stand-in for the gauges' radial scale (DevExpress.Maui.Gauges): a value range laid along an arc,
// the track it draws, and its indicators, each placed at its value's angle within the range.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.UI;
using DevExpress.Maui.Gauges.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace DevExpress.Maui.Gauges {
    /// <summary>
    /// Holds a value range laid along an arc and draws its track and indicators with SkiaSharp.
    /// Changing a bindable property repaints both canvases of the parent RadialGauge, and
    /// StartAngle, SweepAngle and Thickness also make the gauge re-measure. Layout puts the pivot
    /// at the bounds' centre and scales the matrix by the radius; Radius, Draw, ValueToAngle and
    /// the indicator elements read both, so until Layout runs the identity matrix gives a radius of
    /// 1. Each added indicator is wrapped in a range element or a value element, and DrawIndicators
    /// paints every range before any value indicator.
    /// </summary>
    [ContentProperty(nameof(Indicators))]
    public class RadialScale : DXElementBase, IParentRadialScaleElement {
        public static readonly BindableProperty StartValueProperty = Create(nameof(StartValue), 0d);
        public static readonly BindableProperty EndValueProperty = Create(nameof(EndValue), 100d);
        public static readonly BindableProperty StartAngleProperty = Create(nameof(StartAngle), 135d, true);
        public static readonly BindableProperty SweepAngleProperty = Create(nameof(SweepAngle), 270d, true);
        public static readonly BindableProperty ThicknessProperty = Create(nameof(Thickness), 21d, true);
        public static readonly BindableProperty FillProperty = Create<Brush>(nameof(Fill), null);

        static BindableProperty Create<T>(string name, T defaultValue, bool remeasure = false) =>
            BindableProperty.Create(name, typeof(T), typeof(RadialScale), defaultValue, propertyChanged: (s, _, _) => {
                var scale = (RadialScale)s;
                if(remeasure && scale.Parent is IView gauge) gauge.InvalidateMeasure();
                scale.Invalidate(CanvasToInvalidate.Both);
            });

        SKMatrix matrix = SKMatrix.Identity;
        SKPoint pivot;
        readonly List<RadialScaleElement> valueIndicators = new();

        public RadialScale() {
            var indicators = new DXObservableCollection<IndicatorBase>();
            indicators.ItemsAdded += (_, e) => { foreach(var item in e.Items) OnIndicatorAdded(item); };
            indicators.ItemsRemoved += (_, e) => { foreach(var item in e.Items) OnIndicatorRemoved(item); };
            Indicators = indicators;
            ActualAppearance = new ActualAppearanceImpl(this);
        }

        public double StartValue { get => (double)GetValue(StartValueProperty); set => SetValue(StartValueProperty, value); }
        public double EndValue { get => (double)GetValue(EndValueProperty); set => SetValue(EndValueProperty, value); }
        public double StartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }
        public double SweepAngle { get => (double)GetValue(SweepAngleProperty); set => SetValue(SweepAngleProperty, value); }
        public double Thickness { get => (double)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public ObservableCollection<IndicatorBase> Indicators { get; }
        public string TickmarkLabelFontFamily { get; set; }
        public double TickmarkLabelFontSize { get; set; } = 14;
        public FontAttributes TickmarkLabelFontAttributes { get; set; }
        public double TickmarkLabelOffset { get; set; }

        internal List<RadialScaleElement> RangeIndicators { get; } = new();
        internal IActualAppearance ActualAppearance { get; }
        /// <summary>
        /// The room the scale takes from the gauge's edge inward, in device-independent units.
        /// </summary>
        internal double ContentSize => Thickness;
        internal float Radius => matrix.ScaleX;
        ref SKMatrix IParentRadialScaleElement.Matrix => ref matrix;
        ref SKPoint IParentRadialScaleElement.Pivot => ref pivot;

        internal string FormatValue(double value) => value.ToString(CultureInfo.CurrentCulture);

        /// <summary>
        /// The angle on the canvas (degrees, clockwise from 3 o'clock) of a value, which is first
        /// kept within the scale's range.
        /// </summary>
        internal float ValueToAngle(double value) {
            double min = Math.Min(StartValue, EndValue), max = Math.Max(StartValue, EndValue);
            return (float)StartAngle + Utils.ValueToAngle(Math.Clamp(value, min, max), StartValue, EndValue, SweepAngle);
        }

        /// <summary>
        /// Fits the scale's circle to bounds: the matrix maps the unit circle onto it.
        /// </summary>
        internal void Layout(SKRect bounds) {
            pivot = new SKPoint(bounds.MidX, bounds.MidY);
            float radius = Math.Min(bounds.Width, bounds.Height) / 2;
            matrix = SKMatrix.CreateScaleTranslation(radius, radius, pivot.X, pivot.Y);
        }

        internal void Invalidate(CanvasToInvalidate canvasToInvalidate, bool indicatorChanged = false) =>
            (Parent as RadialGauge)?.InvalidateCanvas(canvasToInvalidate);
        internal void UserInvalidate() => Invalidate(CanvasToInvalidate.Both);

        /// <summary>
        /// Draws the track: the arc from StartAngle over SweepAngle, Thickness wide at the rim.
        /// </summary>
        public void Draw(SKCanvas canvas) {
            float thickness = (float)Thickness * RadialGauge.Density;
            float r = Radius - thickness / 2;
            if(r <= 0) return;
            var rect = new SKRect(pivot.X - r, pivot.Y - r, pivot.X + r, pivot.Y + r);
            using var paint = CreatePaint(ActualAppearance.Fill, rect);
            paint.Style = SKPaintStyle.Stroke;
            paint.StrokeWidth = thickness;
            using var path = new SKPath();
            path.AddArc(rect, (float)StartAngle, (float)SweepAngle);
            canvas.DrawPath(path, paint);
        }

        /// <summary>
        /// Ranges first, so needles and markers lie on top of them.
        /// </summary>
        internal void DrawIndicators(SKCanvas canvas) {
            foreach(var element in RangeIndicators) element.Draw(canvas);
            foreach(var element in valueIndicators) element.Draw(canvas);
        }

        void OnIndicatorAdded(IndicatorBase indicator) {
            AddLogicalChild(indicator);
            if(indicator is RangeIndicator range) RangeIndicators.Add(new RangeIndicatorElement(this, range));
            else valueIndicators.Add(new ValueIndicatorElement(this, (ValueIndicatorBase)indicator));
            if(indicator is IValueChanged v) v.ValueChanged = OnIndicatorValueChanged;
            Invalidate(CanvasToInvalidate.Indicators);
        }
        void OnIndicatorRemoved(IndicatorBase indicator) {
            if(indicator is IValueChanged v) v.ValueChanged = null;
            RangeIndicators.RemoveAll(x => x.Indicator == indicator);
            valueIndicators.RemoveAll(x => x.Indicator == indicator);
            RemoveLogicalChild(indicator);
            Invalidate(CanvasToInvalidate.Indicators);
        }

        /// <summary>
        /// A changed value starts the indicator's animation now, and the gauge keeps repainting
        /// until it ends.
        /// </summary>
        void OnIndicatorValueChanged(object sender, EventArgs e) {
            var indicator = (IValueChanged)sender;
            if(indicator.AllowAnimation) {
                indicator.AnimationInfo.StartTime = DateTime.Now;
                if(Parent is RadialGauge gauge) gauge.AnimationsEndTime = indicator.AnimationInfo.EndTime;
            }
            Invalidate(CanvasToInvalidate.Indicators);
        }

        internal static SKColor ToSKColor(Color c) => new SKColor((byte)(c.Red * 255), (byte)(c.Green * 255), (byte)(c.Blue * 255), (byte)(c.Alpha * 255));

        /// <summary>
        /// A paint for a brush over bounds: a colour, or a linear or radial gradient.
        /// </summary>
        internal static SKPaint CreatePaint(Brush brush, SKRect bounds) {
            var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill };
            if(brush is SolidColorBrush solid) paint.Color = ToSKColor(solid.Color);
            else if(brush is GradientBrush gradient && gradient.GradientStops.Count > 0) {
                var colors = new SKColor[gradient.GradientStops.Count];
                var offsets = new float[colors.Length];
                for(int i = 0; i < colors.Length; i++) {
                    colors[i] = ToSKColor(gradient.GradientStops[i].Color);
                    offsets[i] = gradient.GradientStops[i].Offset;
                }
                SKPoint At(Point p) => new SKPoint(bounds.Left + (float)p.X * bounds.Width, bounds.Top + (float)p.Y * bounds.Height);
                paint.Shader = gradient switch {
                    LinearGradientBrush l => SKShader.CreateLinearGradient(At(l.StartPoint), At(l.EndPoint), colors, offsets, SKShaderTileMode.Clamp),
                    RadialGradientBrush r => SKShader.CreateRadialGradient(At(r.Center), (float)r.Radius * Math.Max(bounds.Width, bounds.Height), colors, offsets, SKShaderTileMode.Clamp),
                    _ => null
                };
            }
            return paint;
        }

        internal interface IActualAppearance {
            Brush Fill { get; }
            Color TickmarkLabelColor { get; }
        }

        /// <summary>
        /// A Fill set by the app wins; else the track takes a light tone of the theme's palette in a
        /// light theme, a dark one in a dark theme.
        /// </summary>
        sealed class ActualAppearanceImpl : IActualAppearance {
            readonly RadialScale owner;
            public ActualAppearanceImpl(RadialScale owner) => this.owner = owner;
            public Brush Fill => owner.Fill ?? new SolidColorBrush(ThemeManager.Theme.Primary[ThemeManager.IsLightTheme ? 90 : 30]);
            public Color TickmarkLabelColor => ThemeManager.Theme.Primary[ThemeManager.IsLightTheme ? 10 : 90];
        }
    }
}

namespace DevExpress.Maui.Gauges.Internal {
    interface IRadialScaleElement {
        void Draw(SKCanvas canvas);
    }

    /// <summary>
    /// What an indicator draws on its scale.
    /// </summary>
    abstract class RadialScaleElement : IRadialScaleElement {
        protected RadialScaleElement(RadialScale scale, IndicatorBase indicator) {
            Scale = scale;
            Indicator = indicator;
        }
        protected RadialScale Scale { get; }
        public IndicatorBase Indicator { get; }
        protected ref SKPoint Pivot => ref ((IParentRadialScaleElement)Scale).Pivot;
        public abstract void Draw(SKCanvas canvas);
    }

    /// <summary>
    /// A band along the rim from the range's start value to its end value, its width going from
    /// StartThickness to EndThickness, Offset in from the rim.
    /// </summary>
    sealed class RangeIndicatorElement : RadialScaleElement {
        const int Segments = 64;
        public RangeIndicatorElement(RadialScale scale, RangeIndicator indicator) : base(scale, indicator) { }

        SKPath CreatePath(double startValue, double endValue) {
            var range = (RangeIndicator)Indicator;
            float d = RadialGauge.Density, outer = Scale.Radius - (float)range.Offset * d;
            float a0 = Scale.ValueToAngle(startValue), a1 = Scale.ValueToAngle(endValue);
            var path = new SKPath();
            var inner = new SKPoint[Segments + 1];
            for(int i = 0; i <= Segments; i++) {
                float t = i / (float)Segments;
                double angle = (a0 + (a1 - a0) * t) * Math.PI / 180;
                float width = (float)(range.StartThickness + (range.EndThickness - range.StartThickness) * t) * d;
                var (sin, cos) = Math.SinCos(angle);
                var p = new SKPoint(Pivot.X + outer * (float)cos, Pivot.Y + outer * (float)sin);
                if(i == 0) path.MoveTo(p); else path.LineTo(p);
                inner[i] = new SKPoint(Pivot.X + (outer - width) * (float)cos, Pivot.Y + (outer - width) * (float)sin);
            }
            for(int i = Segments; i >= 0; i--) path.LineTo(inner[i]);
            path.Close();
            return path;
        }

        public override void Draw(SKCanvas canvas) {
            var range = (RangeIndicator)Indicator;
            var args = range.RaiseCustomDraw();
            double start = range.CurrentStartValue, end = range.CurrentEndValue;
            var path = args?.GetPath?.Invoke(start, end) ?? CreatePath(start, end);
            using var ownPaint = args?.Paint == null ? RadialScale.CreatePaint(range.ActualAppearance.Fill, path.Bounds) : null;
            canvas.DrawPath(path, args?.Paint ?? ownPaint);
        }
    }

    /// <summary>
    /// A needle turning about the centre, or a marker at the rim, at the angle of its value.
    /// </summary>
    sealed class ValueIndicatorElement : RadialScaleElement {
        public ValueIndicatorElement(RadialScale scale, ValueIndicatorBase indicator) : base(scale, indicator) { }

        public override void Draw(SKCanvas canvas) {
            var indicator = (ValueIndicatorBase)Indicator;
            var args = indicator.RaiseCustomDraw();
            var path = args?.Path ?? new SKPath(indicator is NeedleIndicator ? NeedleIndicator.DefaultMarker : MarkerIndicator.DefaultMarker);
            float size = (float)indicator.Size * RadialGauge.Density, angle = Scale.ValueToAngle(indicator.CurrentValue);
            SKMatrix m;
            if(indicator is MarkerIndicator marker) {
                // The marker's tip, at (0.125, 0.5) of its box, points to the centre from outside the
                // track, away from it inside, and sits at the track's middle at the centre.
                float d = RadialGauge.Density, thickness = (float)Scale.Thickness * d, offset = (float)marker.Offset * d;
                float r = marker.Position switch {
                    RadialScaleElementPosition.Inside => Scale.Radius - thickness - offset,
                    RadialScaleElementPosition.Center => Scale.Radius - thickness / 2,
                    _ => Scale.Radius + offset
                };
                m = SKMatrix.CreateTranslation(-0.125f, -0.5f).PostConcat(SKMatrix.CreateScale(size, size));
                if(marker.Position == RadialScaleElementPosition.Inside) m = m.PostConcat(SKMatrix.CreateRotationDegrees(180));
                m = m.PostConcat(SKMatrix.CreateTranslation(r, 0));
            } else
                m = SKMatrix.CreateTranslation(-0.5f, -0.5f).PostConcat(SKMatrix.CreateScale(size, size));
            m = m.PostConcat(SKMatrix.CreateRotationDegrees(angle)).PostConcat(SKMatrix.CreateTranslation(Pivot.X, Pivot.Y));
            path.Transform(m);
            var fill = indicator switch {
                NeedleIndicator n => n.ActualAppearance.Fill,
                MarkerIndicator k => k.ActualAppearance.Fill,
                _ => indicator.Fill
            };
            using var ownPaint = args?.Paint == null ? RadialScale.CreatePaint(fill, path.Bounds) : null;
            canvas.DrawPath(path, args?.Paint ?? ownPaint);
        }
    }
}
