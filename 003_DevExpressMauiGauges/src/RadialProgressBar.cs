/*
 * Wraps a single radial gauge as a progress bar. OnBeforeCtor builds one scale holding one wait
 * indicator and puts the scale on the gauge, and OnAfterCtor adds the gauge as the view's visual
 * child. After that, each bindable property's change handler forwards its new value to the gauge,
 * the scale or the indicator. Two modes share that indicator. In determinate mode it animates
 * toward Value using the user's duration and easing. In indeterminate mode it runs a wait
 * animation with a fixed 1.5-second duration and animation forced on; leaving that mode restores
 * the user's settings.
 */
using System;
using DevExpress.Licensing;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Gauges.Internal;
using Microsoft.Maui.Controls;
namespace DevExpress.Maui.Gauges {
    [DXLicenseMAUI]
    public partial class RadialProgressBar : DXViewBase {
        /// <summary>
        /// Duration used in indeterminate mode in place of AnimationDuration. It is static, so
        /// every bar shares it, and it is restored to the user's value when that mode ends.
        /// </summary>
        static TimeSpan waitIndicatorAnimationDuration = TimeSpan.FromMilliseconds(1500);
        /// <summary>
        /// Easing for the wait animation, shared by all instances. It is separate from
        /// AnimationEasing, which drives determinate value changes.
        /// </summary>
        static ExponentialEasingFunction waitIndicatorAnimationEasingFunction = new ExponentialEasingFunction { EasingMode = EasingMode.EaseInOut, Exponent = 2.5 };

        /// <summary>
        /// These three parts are created together in OnBeforeCtor and live as long as the bar. The
        /// handlers reach them through the properties below, which call EnsureCtor first.
        /// </summary>
        RadialGauge gauge;
        RadialScale scale;
        WaitIndicator indicator;

        public double StartValue {
            get { return (double)GetValue(StartValueProperty); }
            set { SetValue(StartValueProperty, value); }
        }
        public double EndValue {
            get { return (double)GetValue(EndValueProperty); }
            set { SetValue(EndValueProperty, value); }
        }
        public double StartAngle {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }
        public double SweepAngle {
            get { return (double)GetValue(SweepAngleProperty); }
            set { SetValue(SweepAngleProperty, value); }
        }
        public bool IsIndeterminate {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }
        public double Value {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public TimeSpan AnimationDuration {
            get { return (TimeSpan)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }
        public EasingFunctionBase AnimationEasing {
            get { return (EasingFunctionBase)GetValue(AnimationEasingProperty); }
            set { SetValue(AnimationEasingProperty, value); }
        }
        public Brush Fill {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
        public Brush ValueIndicatorFill {
            get { return (Brush)GetValue(ValueIndicatorFillProperty); }
            set { SetValue(ValueIndicatorFillProperty, value); }
        }
        public object Content {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        public DataTemplate ContentTemplate {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }
        public DataTemplateSelector ContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }
        public bool AllowAnimation {
            get { return (bool)GetValue(AllowAnimationProperty); }
            set { SetValue(AllowAnimationProperty, value); }
        }
        public double Thickness {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
        public double ValueIndicatorThickness {
            get { return (double)GetValue(ValueIndicatorThicknessProperty); }
            set { SetValue(ValueIndicatorThicknessProperty, value); }
        }
        public bool StretchToFit {
            get { return (bool)GetValue(StretchToFitProperty); }
            set { SetValue(StretchToFitProperty, value); }
        }
        internal WaitIndicator WaitIndicator { get { return Indicator; } }
        /// <summary>
        /// Returns the first entry of the scale's RangeIndicators collection. Nothing in this class
        /// adds to that collection, so it throws if the collection is empty.
        /// </summary>
        internal RadialScaleElement WaitIndicatorElement { get { return RadialScale.RangeIndicators[0]; } }
        RadialGauge Gauge {
            get {
                EnsureCtor();
                return gauge;
            }
        }
        RadialScale RadialScale {
            get {
                EnsureCtor();
                return scale;
            }
        }
        WaitIndicator Indicator {
            get {
                EnsureCtor();
                return indicator;
            }
        }
        /// <summary>
        /// Property-changed callbacks fire only on a change, not for defaults. So the indicator is
        /// seeded here from the current property values.
        /// </summary>
        protected override void OnBeforeCtor() {
            base.OnBeforeCtor();
            scale = new RadialScale();
            gauge = new RadialGauge();
            // The mode decides the starting setup. If IsIndeterminate is true, the duration is
            // 1500 ms and animation is on regardless of AllowAnimation. Otherwise the duration is
            // AnimationDuration (default 400 ms) and AllowAnimation is kept.
            indicator = new WaitIndicator {
                WaitModeEasingFunc = waitIndicatorAnimationEasingFunction,
                Start = StartValue,
                End = EndValue,
                Value = Value,
                AnimationDuration = IsIndeterminate ? waitIndicatorAnimationDuration : AnimationDuration,
                AllowAnimation = IsIndeterminate || AllowAnimation,
            };
            // The indicator must be on the scale and the scale on the gauge before OnAfterCtor
            // attaches the gauge to the visual tree.
            RadialScale.Indicators.Add(Indicator);
            Gauge.Scales.Add(RadialScale);
        }
        protected override void OnAfterCtor() {
            base.OnAfterCtor();
            // The gauge is the only visual child this class adds. Content, templates and
            // stretching are all passed on to it.
            VisualChildrenCore.Add(Gauge);
        }
        /// <summary>
        /// Start and end go to both the scale and the indicator, so the indicator's range stays the
        /// same as the scale's.
        /// </summary>
        void OnStartValueChanged(double n) {
            RadialScale.StartValue = n;
            Indicator.Start = n;
        }
        void OnEndValueChanged(double n) {
            RadialScale.EndValue = n;
            Indicator.End = n;
        }
        /// <summary>
        /// Passes the value through the indicator's SetValue method instead of assigning its Value
        /// property.
        /// </summary>
        void OnValueChanged(double n) {
            Indicator.SetValue(n);
        }
        void OnStartAngleChanged(double n) {
            RadialScale.StartAngle = n;
        }
        /// <summary>
        /// The cyclic flag is recomputed only while indeterminate. Otherwise
        /// StartIndeterminateAnimation reads IsCyclic when the mode is next turned on.
        /// </summary>
        void OnSweepAngleChanged(double n) {
            RadialScale.SweepAngle = n;
            if(IsIndeterminate)
                Indicator.IsCyclic = IsCyclic();
        }
        void OnFillChanged(Brush n) {
            RadialScale.Fill = n;
        }
        void OnValueFillChanged(Brush n) {
            Indicator.Fill = n;
        }
        void OnContentChanged(object n) {
            Gauge.Content = n;
        }
        void OnContentTemplateChanged(DataTemplate n) {
            Gauge.ContentTemplate = n;
        }
        void OnContentTemplateSelectorChanged(DataTemplateSelector n) {
            Gauge.ContentTemplateSelector = n;
        }
        /// <summary>
        /// These three handlers write straight to the indicator even in indeterminate mode. A
        /// change made then replaces the fixed wait settings until the mode ends, when
        /// EndIndeterminateAnimation writes the user values back.
        /// </summary>
        void OnAnimationDurationChanged(TimeSpan n) {
            Indicator.AnimationDuration = n;
        }
        void OnEasingChanged(EasingFunctionBase n) {
            Indicator.AnimationEasing = n;
        }
        void OnAllowAnimationChanged(bool n) {
            Indicator.AllowAnimation = n;
        }
        void OnIndeterminateChanged(bool n) {
            if(n) {
                StartIndeterminateAnimation();
                return;
            }
            EndIndeterminateAnimation();
        }
        void OnStrokeThicknessChanged(double n) {
            RadialScale.Thickness = n;
        }
        void OnStretchToFitChanged() {
            Gauge.StretchToFit = StretchToFit;
        }
        /// <summary>
        /// The same thickness is used at both ends, so the value arc keeps an even width along its
        /// length.
        /// </summary>
        void OnValueIndicatorThicknessChanged(double n) {
            Indicator.StartThickness = n;
            Indicator.EndThickness = n;
        }
        /// <summary>
        /// Reverses StartIndeterminateAnimation. It stops the gauge's animations, restores the
        /// user's duration and AllowAnimation that the wait mode overrode, then stops the wait
        /// animation.
        /// </summary>
        void EndIndeterminateAnimation() {
            Gauge.AbortAnimations();
            Indicator.AnimationDuration = AnimationDuration;
            Indicator.AllowAnimation = AllowAnimation;
            Indicator.StopWaitAnimation();
        }
        /// <summary>
        /// The gauge's animations are started before the indicator's settings change. The wait
        /// animation runs for 1500 ms with animation forced on, whatever AllowAnimation is.
        /// </summary>
        void StartIndeterminateAnimation() {
            Gauge.StartAnimations();
            Indicator.AnimationDuration = waitIndicatorAnimationDuration;
            Indicator.AllowAnimation = true;
            Indicator.StartWaitAnimation(IsCyclic());
        }
        /// <summary>
        /// Treats the arc as a full circle when SweepAngle is within 1e-6 of 360. For example, 360
        /// gives true, while the default 270 gives false.
        /// </summary>
        bool IsCyclic() {
            return Math.Abs(SweepAngle - 360) < 0.000001d;
        }
    }
}
