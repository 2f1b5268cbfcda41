/*
 * A value indicator drawn as the default needle shape, with a larger default size and a back-ease
 * animation. Its fill follows the app theme unless the indicator's own Fill is set. The
 * constructor subscribes to theme changes, creates the appearance resolver, then picks the light
 * or dark default. Swapping the default invalidates the parent scale's indicators. Fill resolves
 * as the indicator's Fill, then the theme default, then null.
 */
using DevExpress.Licensing;
using DevExpress.Maui.Core;
using DevExpress.Maui.Gauges.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace DevExpress.Maui.Gauges {
    [DXLicenseMAUI]
    public partial class NeedleIndicator : ValueIndicatorBase {
        protected override double DefaultSize { get => 70; }
        /// <summary>
        /// Replaces the base class's default easing with an ease-out back curve, which overshoots
        /// the target slightly before settling. Amplitude 0.225 controls the size of the overshoot.
        /// </summary>
        protected override EasingFunctionBase DefaultEasingFunction { get; } = new BackEasingFunction(EasingMode.EaseOut) {
            Amplitude = 0.225
        };

        public NeedleIndicator() {
            // ActualAppearance is get-only and must be set here. A fresh needle normally has no
            // parent yet, so the initial UpdateTheme causes no redraw.
            ThemeManager.ThemeChangedWeakEvent += (_, _) => UpdateTheme();
            ActualAppearance = new ActualAppearanceImpl(this);
            UpdateTheme();
        }

        /// <summary>
        /// Copies the shared DefaultMarker, so changes a handler makes to args.Path never reach the
        /// static shape.
        /// </summary>
        protected override void OnRaiseCustomDraw(CustomDrawIndicatorEventArgs args) =>
            args.Path = new SKPath(DefaultMarker);

        /// <summary>
        /// Only a RadialScale parent is invalidated; with any other parent, or none, nothing
        /// happens.
        /// </summary>
        void OnDefaultAppearanceChanged() =>
            (Parent as RadialScale)?.Invalidate(CanvasToInvalidate.Indicators);

        void UpdateTheme() => DefaultAppearance = ThemeManager.IsLightTheme ? AppearanceLight.Default : AppearanceDark.Default;

        internal interface IActualAppearance {
            public static readonly IActualAppearance Empty = new ActualAppearanceEmpty();

            Brush Fill { get; }
        }

        sealed class ActualAppearanceEmpty : IActualAppearance {
            Brush IActualAppearance.Fill => null;
        }

        sealed class ActualAppearanceImpl : IActualAppearance {
            readonly NeedleIndicator owner;

            /// <summary>
            /// Falls back to Empty while DefaultAppearance is null, keeping Default non-null.
            /// </summary>
            public IActualAppearance Default => owner.DefaultAppearance ?? IActualAppearance.Empty;

            /// <summary>
            /// The indicator's own Fill overrides the theme default; the result may still be null.
            /// </summary>
            Brush IActualAppearance.Fill => owner.Fill ?? Default.Fill;

            public ActualAppearanceImpl(NeedleIndicator owner) {
                this.owner = owner;
            }
        }

        sealed class AppearanceDark : IActualAppearance {
            AppearanceDark() { }

            /// <summary>
            /// Rebuilt on every read from the current palette. The vertical gradient spans the
            /// narrow band from y 0.46865 to 0.53125, going from Primary[80] to Primary[60].
            /// </summary>
            static Brush DefaultFill => new LinearGradientBrush() {
                StartPoint = new Point(0.5, 0.46865),
                EndPoint = new Point(0.5, 0.53125),
                GradientStops = {
                    new GradientStop(ThemeManager.Theme.Primary[80], 0),
                    new GradientStop(ThemeManager.Theme.Primary[60], 1)
                }
            };

            Brush IActualAppearance.Fill => DefaultFill;

            public static readonly IActualAppearance Default = new AppearanceDark();
        }

        sealed class AppearanceLight : IActualAppearance {
            AppearanceLight() { }

            /// <summary>
            /// Same band as the dark variant, going from Primary[50] to Primary[40].
            /// </summary>
            static Brush DefaultFill => new LinearGradientBrush() {
                StartPoint = new Point(0.5, 0.46865),
                EndPoint = new Point(0.5, 0.53125),
                GradientStops = {
                    new GradientStop(ThemeManager.Theme.Primary[50], 0),
                    new GradientStop(ThemeManager.Theme.Primary[40], 1)
                }
            };

            Brush IActualAppearance.Fill => DefaultFill;

            public static readonly IActualAppearance Default = new AppearanceLight();
        }
    }
}
