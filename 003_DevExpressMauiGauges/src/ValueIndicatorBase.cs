/*
 * Base for indicators that point at a single Value and animate toward it by default. A Value
 * change is recorded into one AnimationInfo whose timing is shared through IValueChanged.
 * CurrentValue interpolates along that record with the configured easing until its EndTime passes.
 * Nothing is recorded until a ValueChanged handler is attached; attaching one reports any mismatch
 * between displayed and target value at once.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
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

namespace DevExpress.Maui.Gauges {
	[DevExpress.Licensing.DXLicenseMAUI]
	public abstract class ValueIndicatorBase : IndicatorBase<CustomDrawIndicatorEventArgs>, IValueChanged {

		static readonly BPRegistrar<ValueIndicatorBase> builder = new BPRegistrar<ValueIndicatorBase>();
		public static readonly BindableProperty ValueProperty = builder.Create<double>(nameof(Value), 0.0, (x, ov, nv) => x.OnValueChanged(ov, nv));
		/// <summary>
		/// Declared with new to hide an inherited StrokeThickness; it defaults to NaN.
		/// </summary>
		public static readonly new BindableProperty StrokeThicknessProperty = builder.Create<double>(nameof(StrokeThickness), double.NaN);
		/// <summary>
		/// The default comes from each subclass's DefaultSize and is created per instance.
		/// </summary>
		public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(ValueIndicatorBase),
			defaultValueCreator: s => ((ValueIndicatorBase)s).DefaultSize);

		AnimationInfo animationInfo;
		EventHandler valueChanged;

		public new double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
		public new double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }
		public double Size { get { return (double)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }
		protected internal double CurrentValue => GetCurrentValue();
		protected override bool DefaultAllowAnimation => true;
		protected abstract double DefaultSize { get; }
		internal static readonly SKRect DefaultCanvas = new SKRect(0, 0, 1, 1);

		EventHandler IValueChanged.ValueChanged {
			get => ValueChanged;
			set => ValueChanged = value;
		}
		private EventHandler ValueChanged {
			get => valueChanged;
			set {
				valueChanged = value;
				// Reports the gap right away, so a newly attached handler gets a change from the
				// displayed value to Value.
				if (CurrentValue != Value) OnValueChanged(CurrentValue, Value);
			}
		}
		bool IValueChanged.AllowAnimation => AllowAnimation;
		AnimationInfo IValueChanged.AnimationInfo {
			get => animationInfo;
			set => animationInfo = value;
		}
		protected ValueIndicatorBase() {
			// Old and new both equal the initial Value, so interpolation before any change returns
			// it.
			animationInfo = new AnimationInfo(Value, Value, DateTime.MinValue, AnimationDuration);
		}
		protected override void OnAnimationDurationChanged(TimeSpan n) {
			animationInfo.AnimationDuration = n;
		}
		/// <summary>
		/// Position is elapsed time over duration, capped at 1. For example, 200 ms into a 400 ms
		/// animation from 0 to 100 gives 0 + Ease(0.5) × 100.
		/// </summary>
		double GetCurrentValue() {
			var now = DateTime.Now;
			if (!AllowAnimation || now > animationInfo.EndTime) return Value;

			var position = (now - animationInfo.StartTime).TotalMilliseconds / animationInfo.AnimationDuration.TotalMilliseconds;
			position = Math.Min(position, 1.0);

			return animationInfo.OldValue + AnimationEasing.Ease(position) * (animationInfo.NewValue - animationInfo.OldValue);
		}
		void OnValueChanged(double ov, double nv) {
			if (valueChanged == null) return;

			// During a running animation the displayed value becomes the start point, so
			// retargeting mid-animation does not jump.
			var OldValue = DateTime.Now < animationInfo.EndTime ? CurrentValue : ov;
			animationInfo.OldValue = OldValue;
			animationInfo.NewValue = nv;
			valueChanged(this, EventArgs.Empty);
		}
	}
}
