/*
 * Holds the needle indicator's theme-driven default appearance and its shared default shape. The
 * shape is parsed once from SVG path data in the static constructor and scaled into unit
 * coordinates.
 */
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Mvvm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace DevExpress.Maui.Gauges {
    public partial class NeedleIndicator {
        /// <summary>
        /// Static, so all needles share one path; OnRaiseCustomDraw hands out copies of it.
        /// </summary>
        internal static readonly SKPath DefaultMarker;

        NeedleIndicator.IActualAppearance defaultAppearance;
        /// <summary>
        /// SetPropertyHelper.Set receives OnDefaultAppearanceChanged as its callback, which
        /// invalidates the parent scale's indicator canvas.
        /// </summary>
        internal NeedleIndicator.IActualAppearance DefaultAppearance {
            get => defaultAppearance;
            set => SetPropertyHelper.Set(ref defaultAppearance, value, OnDefaultAppearanceChanged);
        }

        internal NeedleIndicator.IActualAppearance ActualAppearance { get; }

        static NeedleIndicator() {
            DefaultMarker = SKPath.ParseSvgPathData("M64 68C61.7908 68 60 66.2091 60 64C60 61.7909 61.7908 60 64 60C65.1527 60 89.478 61.8045 99 62.5C101.006 62.6465 101 63.8867 101 64C101 64.1133 101.006 65.3558 99 65.5C89.4922 66.1836 65.1527 68 64 68Z");
            // The factor 0.0078125 is 1/128, so coordinates from 0 to 128 map into 0 to 1; for
            // example 64 becomes 0.5.
            DefaultMarker.Transform(SKMatrix.CreateScale(0.0078125f, 0.0078125f));
        }
    }
}
