/*
 * Custom-draw arguments for range indicators. They carry a path factory instead of a finished
 * path: a delegate that takes two doubles and returns an SKPath.
 */
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using SkiaSharp;
using System;
using System.ComponentModel;

namespace DevExpress.Maui.Gauges {
    public sealed class CustomDrawRangeIndicatorEventArgs : CustomDrawEventArgs {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CustomDrawRangeIndicatorEventArgs() { }
        
        public Func<double, double, SKPath> GetPath { get; set; }
    }
}
