/*
 * Describes a band on a radial scale from StartValue to EndValue, with separate start and end
 * thicknesses, and can animate both ends. Each end records its old and new values in its own
 * AnimationInfo, while a third record, exposed through IValueChanged, supplies the timing that
 * both ends read. The value-change callbacks do nothing until a ValueChanged handler is attached;
 * after that they capture the band's displayed position as the old value and notify the handler.
 * Fill falls back to a light or dark theme gradient, which is reselected when the theme changes.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using SkiaSharp;
using DevExpress.Maui.Core;
using DevExpress.Maui.Gauges;
using DevExpress.Maui.Gauges.Internal;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Core.Themes.Palette;
using DevExpress.Maui.Core.UI;
using DevExpress.Maui.Mvvm;

namespace DevExpress.Maui.Gauges {
	[DevExpress.Licensing.DXLicenseMAUI]
	public class RangeIndicator : IndicatorBase<CustomDrawRangeIndicatorEventArgs>, IValueChanged {
		#region Properties

		static readonly BPRegistrar<RangeIndicator> builder = new BPRegistrar<RangeIndicator>();
		public static readonly BindableProperty StartValueProperty =
			builder.Create<double>(nameof(StartValue), 0.0, (x, ov, nv) => x.OnStartValueChanged(ov, nv));
		public static readonly BindableProperty EndValueProperty =
			builder.Create<double>(nameof(EndValue), 0.0, (x, ov, nv) => x.OnEndValueChanged(ov, nv));
		public static readonly BindableProperty StartThicknessProperty = builder.Create<double>(nameof(StartThickness), 21.0);
		public static readonly BindableProperty EndThicknessProperty = builder.Create<double>(nameof(EndThickness), 21.0);
		public static readonly BindableProperty StrokeCapProperty = builder.Create<SKStrokeCap>(nameof(StrokeCap), SKStrokeCap.Round);
		/// <summary>
		/// Declared with new, hiding the inherited Offset with a property registered on
		/// RangeIndicator.
		/// </summary>
		public static readonly new BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(double), typeof(RangeIndicator));

		internal static readonly BindableProperty StartCapProperty = builder.Create<SKStrokeCap>(nameof(StartCap), SKStrokeCap.Round);
		internal static readonly BindableProperty EndCapProperty = builder.Create<SKStrokeCap>(nameof(EndCap), SKStrokeCap.Round);
		/// <summary>
		/// These hold old and new values for each end; interpolation reads only the timing of
		/// animationInfo.
		/// </summary>
		AnimationInfo endAnimationInfo;
		AnimationInfo startAnimationInfo;
		internal AnimationInfo animationInfo;
		public double StartValue { get { return (double)GetValue(StartValueProperty); } set { SetValue(StartValueProperty, value); } }
		public double EndValue { get { return (double)GetValue(EndValueProperty); } set { SetValue(EndValueProperty, value); } }
		public double StartThickness { get { return (double)GetValue(StartThicknessProperty); } set { SetValue(StartThicknessProperty, value); } }
		public double EndThickness { get { return (double)GetValue(EndThicknessProperty); } set { SetValue(EndThicknessProperty, value); } }
		internal SKStrokeCap StartCap { get { return (SKStrokeCap)GetValue(StartCapProperty); } set { SetValue(StartCapProperty, value); } }
		internal SKStrokeCap EndCap { get { return (SKStrokeCap)GetValue(EndCapProperty); } set { SetValue(EndCapProperty, value); } }
		public SKStrokeCap StrokeCap { get { return (SKStrokeCap)GetValue(StrokeCapProperty); } set { SetValue(StrokeCapProperty, value); } }
		public new double Offset { get { return (double)GetValue(OffsetProperty); } set { SetValue(OffsetProperty, value); } }
		/// <summary>
		/// Both read the clock, so repeated reads during an animation return different values.
		/// </summary>
		protected internal virtual double CurrentEndValue => GetCurrentEndValue();
		protected internal virtual double CurrentStartValue => GetCurrentStartValue();

		protected override bool DefaultAllowAnimation => false;
		RangeIndicator.IActualAppearance defaultAppearance;
		internal RangeIndicator.IActualAppearance DefaultAppearance {
			get => defaultAppearance;
			set => SetPropertyHelper.Set(ref defaultAppearance, value, OnDefaultAppearanceChanged);
		}
		internal RangeIndicator.IActualAppearance ActualAppearance { get; }
		protected System.EventHandler valueChanged;
		/// <summary>
		/// Attaching a handler reports any gap between displayed and target values at once. In both
		/// cases the change callback records the displayed value as the old value and fires the new
		/// handler.
		/// </summary>
		internal System.EventHandler ValueChanged {
			get => valueChanged;
			set {
				valueChanged = value;
				if (CurrentEndValue != EndValue) OnEndValueChanged(CurrentEndValue, EndValue);
				if (CurrentStartValue != StartValue) OnStartValueChanged(CurrentStartValue, StartValue);
			}
		}
		#endregion
		public RangeIndicator() {
			// Each theme change reselects the light or dark default appearance.
			ThemeManager.ThemeChangedWeakEvent += (_, _) => UpdateTheme();

			// Each record starts with equal old and new values, so interpolating before any change
			// yields the current value.
			endAnimationInfo = new AnimationInfo(EndValue, EndValue, DateTime.MinValue, AnimationDuration);
			startAnimationInfo = new AnimationInfo(StartValue, StartValue, DateTime.MinValue, AnimationDuration);
			animationInfo = new AnimationInfo(0, 0, DateTime.MinValue, AnimationDuration);

			// This first choice follows the application's requested theme and needs
			// Application.Current to be set. UpdateTheme right after replaces it with the choice
			// based on ThemeManager.IsLightTheme.
			DefaultAppearance = Microsoft.Maui.Controls.Application.Current!.RequestedTheme == AppTheme.Dark ? RangeIndicator.AppearanceDark.Default : RangeIndicator.AppearanceLight.Default;
			ActualAppearance = new RangeIndicator.ActualAppearanceImpl(this);
			UpdateTheme();
		}

		protected override void OnRaiseCustomDraw(CustomDrawRangeIndicatorEventArgs args) { }
		/// <summary>
		/// Keeps all three records on the same duration, so later interpolation uses the new value.
		/// </summary>
		protected override void OnAnimationDurationChanged(TimeSpan n) {
			endAnimationInfo.AnimationDuration = n;
			startAnimationInfo.AnimationDuration = n;
			animationInfo.AnimationDuration = n;
		}
		/// <summary>
		/// Returns EndValue when animation is off or the shared record's EndTime has passed;
		/// otherwise it interpolates between the end record's old and new values. Example: duration
		/// 400 ms, 100 ms since StartTime, old 10, new 50 gives position 0.25 and 10 + Ease(0.25) ×
		/// 40. Elapsed time beyond the duration is capped at position 1, which gives 50.
		/// </summary>
		double GetCurrentEndValue() {
			var now = DateTime.Now;
			if (!AllowAnimation || now > animationInfo.EndTime) return EndValue;

			var position = (now - animationInfo.StartTime).TotalMilliseconds / animationInfo.AnimationDuration.TotalMilliseconds;
			position = Math.Min(position, 1.0);

			return endAnimationInfo.OldValue + AnimationEasing.Ease(position) * (endAnimationInfo.NewValue - endAnimationInfo.OldValue);
		}
		double GetCurrentStartValue() {
			var now = DateTime.Now;
			if (!AllowAnimation || now > animationInfo.EndTime) return StartValue;

			var position = (now - animationInfo.StartTime).TotalMilliseconds / animationInfo.AnimationDuration.TotalMilliseconds;
			// Clamping also keeps the position from going below 0 when the clock reads earlier
			// than StartTime.
			position = double.Clamp(position, 0.0, 1.0);

			return startAnimationInfo.OldValue + AnimationEasing.Ease(position) * (startAnimationInfo.NewValue - startAnimationInfo.OldValue);
		}
		/// <summary>
		/// Without a handler the change is ignored here. While an earlier animation has not ended,
		/// the old value is the displayed point, so the new animation continues from where the band
		/// is instead of jumping back to the previous target.
		/// </summary>
		void OnEndValueChanged(double ov, double nv) {
			if (valueChanged == null) return;

			var OldValue = DateTime.Now < endAnimationInfo.EndTime ? CurrentEndValue : ov;
			endAnimationInfo.OldValue = OldValue;
			endAnimationInfo.NewValue = nv;
			valueChanged(this, EventArgs.Empty);
		}
		void OnStartValueChanged(double ov, double nv) {
			if (valueChanged == null) return;

			var OldValue = DateTime.Now < startAnimationInfo.EndTime ? CurrentStartValue : ov;
			startAnimationInfo.OldValue = OldValue;
			startAnimationInfo.NewValue = nv;
			valueChanged(this, EventArgs.Empty);
		}
		void OnDefaultAppearanceChanged() {
			if (Parent is RadialScale s) s.Invalidate(CanvasToInvalidate.Indicators);
		}
		/// <summary>
		/// DefaultAppearance's setter passes OnDefaultAppearanceChanged to SetPropertyHelper.Set as
		/// its change callback.
		/// </summary>
		void UpdateTheme() {
			DefaultAppearance = ThemeManager.IsLightTheme ? RangeIndicator.AppearanceLight.Default : RangeIndicator.AppearanceDark.Default;
		}

		/// <summary>
		/// Only the shared timing record is exposed; the per-end old/new records stay private.
		/// </summary>
		AnimationInfo IValueChanged.AnimationInfo {
			get => animationInfo;
			set => animationInfo = value;
		}

		EventHandler IValueChanged.ValueChanged {
			get => ValueChanged;
			set => ValueChanged = value;
		}

		bool IValueChanged.AllowAnimation => AllowAnimation;

		internal interface IActualAppearance {
			public static readonly IActualAppearance Empty = new ActualAppearanceEmpty();
			Brush Fill { get; }
		}
		sealed class ActualAppearanceEmpty : RangeIndicator.IActualAppearance {
			Brush RangeIndicator.IActualAppearance.Fill => null;
		}
		sealed class ActualAppearanceImpl : RangeIndicator.IActualAppearance {
			readonly RangeIndicator owner;
			public ActualAppearanceImpl(RangeIndicator owner) {
				this.owner = owner;
			}
			/// <summary>
			/// With no default appearance set, Empty is used, so Fill resolves to null instead of
			/// failing on a null owner default.
			/// </summary>
			public IActualAppearance Default => owner.DefaultAppearance ?? IActualAppearance.Empty;
			/// <summary>
			/// An explicit Fill wins; otherwise the theme default's fill is used.
			/// </summary>
			Brush RangeIndicator.IActualAppearance.Fill => owner.Fill ?? Default.Fill;
		}

		sealed class AppearanceLight : RangeIndicator.IActualAppearance {
			AppearanceLight() {
			}
			/// <summary>
			/// Colors are read from ThemeManager.Theme on each access, so each new gradient uses
			/// the palette active at that moment.
			/// </summary>
			static Color FillColor1 => ThemeManager.Theme.Primary[30];
			static Color FillColor2 => ThemeManager.Theme.Primary[60];
			static Brush DefaultFill {
				get {
					// A new brush is built on every read. FillColor1 covers the inner 30% of the
					// radius and blends into FillColor2 at the edge of a circle centered on the
					// bounds.
					GradientStopCollection gsc = new GradientStopCollection {
						new GradientStop(FillColor1, 0.3f),
						new GradientStop(FillColor2, 1.0f)
					};
					return new RadialGradientBrush(gsc, new Point(0.5, 0.5), 0.5);
				}
			}
			Brush RangeIndicator.IActualAppearance.Fill => DefaultFill;
			public static readonly IActualAppearance Default = new AppearanceLight();
		}
		sealed class AppearanceDark : RangeIndicator.IActualAppearance {
			AppearanceDark() {
			}
			/// <summary>
			/// Same gradient shape as the light appearance, built from a different pair of palette
			/// entries.
			/// </summary>
			static Color FillColor1 => ThemeManager.Theme.Primary[90];
			static Color FillColor2 => ThemeManager.Theme.Primary[60];
			static Brush DefaultFill {
				get {
					GradientStopCollection gsc = new GradientStopCollection {
						new GradientStop(FillColor1, 0.3f),
						new GradientStop(FillColor2, 1.0f)
					};
					return new RadialGradientBrush(gsc, new Point(0.5, 0.5), 0.5);
				}
			}
			Brush RangeIndicator.IActualAppearance.Fill => DefaultFill;
			public static readonly IActualAppearance Default = new AppearanceDark();
		}
	}
}
