/*
 * Declares the bar's bindable properties, each with a default value and a change callback. The
 * callback casts the sender to RadialProgressBar and hands the new value to the matching
 * On...Changed handler in the other part of the class. All bindings default to one-way. Apart from
 * the StretchToFit callback, the validation and coercion slots are left null, so every value is
 * forwarded as given.
 */
using System;
using DevExpress.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

namespace DevExpress.Maui.Gauges {
    public partial class RadialProgressBar {
        /// <summary>
        /// StartValue defaults to 0 and EndValue to 1. With these defaults, a Value of 0.5 lies
        /// midway through the range.
        /// </summary>
        public static readonly BindableProperty StartValueProperty = BindableProperty.Create("StartValue", typeof(double), typeof(RadialProgressBar), 0d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnStartValueChanged((double)n),
            null, null, null);
        public static readonly BindableProperty EndValueProperty = BindableProperty.Create("EndValue", typeof(double), typeof(RadialProgressBar), 1d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnEndValueChanged((double)n),
            null, null, null);
        /// <summary>
        /// StartAngle 135 and SweepAngle 270 make the arc run from 135 to 405 (that is, 45)
        /// degrees, which leaves a 90-degree gap. Because 270 is not 360, the wait animation is
        /// non-cyclic by default.
        /// </summary>
        public static readonly BindableProperty StartAngleProperty = BindableProperty.Create("StartAngle", typeof(double), typeof(RadialProgressBar), 135d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnStartAngleChanged((double)n),
            null, null, null);
        public static readonly BindableProperty SweepAngleProperty = BindableProperty.Create("SweepAngle", typeof(double), typeof(RadialProgressBar), 270d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnSweepAngleChanged((double)n),
            null, null, null);
        /// <summary>
        /// Turning this on calls StartIndeterminateAnimation, and turning it off calls
        /// EndIndeterminateAnimation.
        /// </summary>
        public static readonly BindableProperty IsIndeterminateProperty = BindableProperty.Create("IsIndeterminate", typeof(bool), typeof(RadialProgressBar), false, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnIndeterminateChanged((bool)n),
            null, null, null);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnValueChanged((double)n),
            null, null, null);
        /// <summary>
        /// The 400 ms default applies only in determinate mode. Indeterminate mode swaps in the
        /// static 1500 ms duration.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.Create("AnimationDuration", typeof(TimeSpan), typeof(RadialProgressBar), TimeSpan.FromMilliseconds(400d), BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnAnimationDurationChanged((TimeSpan)n),
            null, null, null);
        /// <summary>
        /// This default easing object is created once, in the static initializer, so every bar that
        /// keeps the default shares the same instance.
        /// </summary>
        public static readonly BindableProperty AnimationEasingProperty = BindableProperty.Create("AnimationEasing", typeof(EasingFunctionBase), typeof(RadialProgressBar), new CubicEasingFunction { EasingMode = EasingMode.EaseInOut }, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnEasingChanged((EasingFunctionBase)n),
            null, null, null);
        /// <summary>
        /// Fill goes to the scale's track, while ValueIndicatorFill goes to the indicator. Both
        /// default to null.
        /// </summary>
        public static readonly BindableProperty FillProperty = BindableProperty.Create("Fill", typeof(Brush), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnFillChanged((Brush)n),
            null, null, null);
        public static readonly BindableProperty ValueIndicatorFillProperty = BindableProperty.Create("ValueIndicatorFill", typeof(Brush), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnValueFillChanged((Brush)n),
            null, null, null);

        /// <summary>
        /// The content properties pass straight through to the gauge, which displays the content.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(object), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnContentChanged(n),
            null, null, null);
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create("ContentTemplate", typeof(DataTemplate), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnContentTemplateChanged((DataTemplate)n),
            null, null, null);
        public static readonly BindableProperty ContentTemplateSelectorProperty = BindableProperty.Create("ContentTemplateSelector", typeof(DataTemplateSelector), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnContentTemplateSelectorChanged((DataTemplateSelector)n),
            null, null, null);

        public static readonly BindableProperty AllowAnimationProperty = BindableProperty.Create("AllowAnimation", typeof(bool), typeof(RadialProgressBar), null, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnAllowAnimationChanged((bool)n),
            null, null, null);
        /// <summary>
        /// Both thicknesses default to 21, so by default the value arc is as wide as the track.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create("Thickness", typeof(double), typeof(RadialProgressBar), 21d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnStrokeThicknessChanged((double)n),
            null, null, null);
        public static readonly BindableProperty ValueIndicatorThicknessProperty = BindableProperty.Create("ValueIndicatorThickness", typeof(double), typeof(RadialProgressBar), 21d, BindingMode.OneWay, null,
            (s, _, n) => ((RadialProgressBar)s).OnValueIndicatorThicknessChanged((double)n),
            null, null, null);
        /// <summary>
        /// This callback ignores the new value it receives. OnStretchToFitChanged reads
        /// StretchToFit back and copies it to the gauge.
        /// </summary>
        public static readonly BindableProperty StretchToFitProperty = BindableProperty.Create("StretchToFit", typeof(bool), typeof(RadialProgressBar), true, BindingMode.OneWay, null,
            (x, _, _) => ((RadialProgressBar)x).OnStretchToFitChanged(),
            null, null, null);
    }
}
