/*
 * Adds a settable SkiaSharp path to the custom-draw arguments. The marker and needle indicators
 * fill it with a copy of their default shape.
 */
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using SkiaSharp;
using System.ComponentModel;

namespace DevExpress.Maui.Gauges {
    public sealed class CustomDrawIndicatorEventArgs : CustomDrawEventArgs {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CustomDrawIndicatorEventArgs() { }

        public SKPath Path { get; set; }
    }
}
