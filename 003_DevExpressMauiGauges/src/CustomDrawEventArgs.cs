/*
 * Base event arguments for custom drawing. They carry a SkiaSharp paint that handlers may read or
 * replace.
 */
using DevExpress.Maui.Core.Internal;
using SkiaSharp;
using System;
using System.ComponentModel;

namespace DevExpress.Maui.Gauges {
    public class CustomDrawEventArgs : EventArgs {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CustomDrawEventArgs() { }

        public SKPaint Paint { get; set; }
    }
}
