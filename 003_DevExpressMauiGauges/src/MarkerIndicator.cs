/*
 * A value indicator drawn as the triangular default marker, whose fill follows the app theme
 * unless the indicator's own Fill is set. The constructor subscribes to theme changes, creates the
 * appearance resolver, then picks the light or dark default. Swapping that default invalidates the
 * parent scale's indicator layer. Fill resolves in order: the indicator's Fill, then the theme
 * default, then an empty appearance yielding null.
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
    public partial class MarkerIndicator : ValueIndicatorBase {
        public RadialScaleElementPosition Position {
            get => (RadialScaleElementPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public double Offset {
            get => (double)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
        protected override double DefaultSize { get => 31.5; }

        public MarkerIndicator() {
            // ActualAppearance is get-only, so it can be assigned only here. At construction
            // Parent is normally unset, so the first UpdateTheme call triggers no redraw.
            ThemeManager.ThemeChangedWeakEvent += (_, _) => UpdateTheme();
            ActualAppearance = new ActualAppearanceImpl(this);
            UpdateTheme();
        }

        /// <summary>
        /// Copies the shared DefaultMarker, so a handler that alters or disposes args.Path leaves
        /// the static shape untouched.
        /// </summary>
        protected override void OnRaiseCustomDraw(CustomDrawIndicatorEventArgs args) =>
            args.Path = new SKPath(DefaultMarker);

        /// <summary>
        /// The redraw happens only when the parent is a RadialScale; for any other parent, or none,
        /// the null-conditional makes this a no-op.
        /// </summary>
        void OnDefaultAppearanceChanged() =>
            (Parent as RadialScale)?.Invalidate(CanvasToInvalidate.Indicators);

        /// <summary>
        /// Swaps between the two shared singletons each time the theme changes.
        /// </summary>
        void UpdateTheme() => DefaultAppearance = ThemeManager.IsLightTheme ? AppearanceLight.Default : AppearanceDark.Default;

        internal interface IActualAppearance {
            /// <summary>
            /// Fallback used when no default appearance is set; its Fill is null.
            /// </summary>
            public static readonly IActualAppearance Empty = new ActualAppearanceEmpty();

            Brush Fill { get; }
        }

        sealed class ActualAppearanceEmpty : IActualAppearance {
            Brush IActualAppearance.Fill => null;
        }

        sealed class ActualAppearanceImpl : IActualAppearance {
            readonly MarkerIndicator owner;

            /// <summary>
            /// Substitutes Empty while DefaultAppearance is null, so reading Default.Fill never
            /// dereferences null.
            /// </summary>
            public IActualAppearance Default => owner.DefaultAppearance ?? IActualAppearance.Empty;

            /// <summary>
            /// A Fill set on the indicator wins; otherwise the theme default's fill is used, which
            /// may be null.
            /// </summary>
            Brush IActualAppearance.Fill => owner.Fill ?? Default.Fill;

            public ActualAppearanceImpl(MarkerIndicator owner) {
                this.owner = owner;
            }
        }

        sealed class AppearanceDark : IActualAppearance {
            AppearanceDark() { }

            /// <summary>
            /// A getter, so each read builds a new brush from the current theme palette. The
            /// horizontal gradient runs from Primary[60] at the left to Primary[40] at the right.
            /// </summary>
            static Brush DefaultFill => new LinearGradientBrush() {
                StartPoint = new Point(0, 0.5),
                EndPoint = new Point(1, 0.5),
                GradientStops = {
                    new GradientStop(ThemeManager.Theme.Primary[60], 0),
                    new GradientStop(ThemeManager.Theme.Primary[40], 1)
                }
            };

            Brush IActualAppearance.Fill => DefaultFill;

            public static readonly IActualAppearance Default = new AppearanceDark();
        }

        sealed class AppearanceLight : IActualAppearance {
            AppearanceLight() { }

            /// <summary>
            /// Same horizontal gradient as the dark variant, but from Primary[70] to Primary[80].
            /// </summary>
            static Brush DefaultFill => new LinearGradientBrush() {
                StartPoint = new Point(0, 0.5),
                EndPoint = new Point(1, 0.5),
                GradientStops = {
                    new GradientStop(ThemeManager.Theme.Primary[70], 0),
                    new GradientStop(ThemeManager.Theme.Primary[80], 1)
                }
            };

            Brush IActualAppearance.Fill => DefaultFill;

            public static readonly IActualAppearance Default = new AppearanceLight();
        }
    }
}
