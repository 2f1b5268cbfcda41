/*
 * Base for gauge indicators. It holds the bindable fill and animation settings that all indicators
 * share, and asks a parent RadialScale to redraw its indicator canvas when they change. A fill
 * change reaches the scale through a brush connector's callback; other property changes reach it
 * through OnPropertyChanged. The generic layer adds a CustomDraw event whose args the subclass
 * prefills before handlers see them.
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
	public abstract class IndicatorBase : DXElementBase {
		const double DefaultAnimationDuration = 400.0;
		#region Properties
		public static readonly BindableProperty AllowAnimationProperty
			= BindableProperty.Create("AllowAnimation", typeof(bool), typeof(IndicatorBase),
				defaultValueCreator: (it) => ((IndicatorBase)it).DefaultAllowAnimation);
		public static readonly BindableProperty FillProperty
			= BindableProperty.Create("Fill", typeof(Brush), typeof(IndicatorBase),
				propertyChanged: (it, _, n) => ((IndicatorBase)it).BrushConnector.Brush = (Brush)n);
		protected abstract bool DefaultAllowAnimation { get; }
		public static readonly BindableProperty AnimationEasingProperty
			= BindableProperty.Create("AnimationEasing", typeof(EasingFunctionBase), typeof(IndicatorBase),
				defaultValueCreator: (it) => ((IndicatorBase)it).DefaultEasingFunction);
		public static readonly BindableProperty AnimationDurationProperty
			= BindableProperty.Create("AnimationDuration", typeof(System.TimeSpan), typeof(IndicatorBase),
				defaultValue: TimeSpan.FromMilliseconds(DefaultAnimationDuration),
				propertyChanged: (s, _, n) => ((IndicatorBase)s).OnAnimationDurationChanged((TimeSpan)n));

		DXBrushConnector brushConnector;
		/// <summary>
		/// The connector is assigned in OnBeforeCtor, not at declaration, and the getter calls
		/// EnsureCtor before reading it.
		/// </summary>
		internal DXBrushConnector BrushConnector {
			get {
				EnsureCtor();
				return brushConnector;
			}
		}
		public bool AllowAnimation {
			get { return (bool)GetValue(AllowAnimationProperty); }
			set { SetValue(AllowAnimationProperty, value); }
		}
		public Brush Fill {
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}
		public EasingFunctionBase AnimationEasing {
			get { return (EasingFunctionBase)GetValue(AnimationEasingProperty); }
			set { SetValue(AnimationEasingProperty, value); }
		}
		public TimeSpan AnimationDuration {
			get { return (TimeSpan)GetValue(AnimationDurationProperty); }
			set { SetValue(AnimationDurationProperty, value); }
		}
		protected virtual EasingFunctionBase DefaultEasingFunction { get; } = new CubicEasingFunction(EasingMode.EaseInOut);
		#endregion
		protected IndicatorBase() {
		}
		protected override void OnBeforeCtor() {
			base.OnBeforeCtor();
			// The callback asks for a redraw only when the indicator's parent is a RadialScale;
			// otherwise it does nothing.
			brushConnector = new DXBrushConnector(this, (_, _) => {
				if (Parent is RadialScale s) s.Invalidate(CanvasToInvalidate.Indicators);
			}, true);
		}
		protected abstract void OnAnimationDurationChanged(TimeSpan n);
		protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null) {
			base.OnPropertyChanged(propertyName);
			// Every property except AllowAnimation triggers an indicator-canvas redraw on a parent
			// RadialScale; toggling animation alone leaves the drawing as it is.
			if (propertyName == "AllowAnimation") return;
			if (Parent is RadialScale s) s.Invalidate(CanvasToInvalidate.Indicators, true);
		}
	}

	[DevExpress.Licensing.DXLicenseMAUI]
	public abstract class IndicatorBase<T> : IndicatorBase where T : CustomDrawEventArgs, new() {

		public event EventHandler<T> CustomDraw;
		protected IndicatorBase() { }
		protected abstract void OnRaiseCustomDraw(T args);
		/// <summary>
		/// Returns null when nobody subscribes, so no args are built. Otherwise a fresh args object
		/// is prefilled by OnRaiseCustomDraw and passed to the handlers, and that same instance is
		/// returned with whatever they set.
		/// </summary>
		internal T RaiseCustomDraw() {
			if (CustomDraw == null) return null;
			T e = new T();
			OnRaiseCustomDraw(e);
			CustomDraw(this, e);
			return e;
		}
	}
}
