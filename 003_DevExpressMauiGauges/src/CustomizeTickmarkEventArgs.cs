/*
 * Per-tickmark customization arguments. Whether the tick is major and its value are fixed at
 * construction. Length, offset, paint and path stay open for handlers to set.
 */
using System;
using DevExpress.Maui.Gauges.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace DevExpress.Maui.Gauges {
    public sealed class CustomizeTickmarkEventArgs : EventArgs {
        public bool IsMajor { get; }
        public double Value { get; }
        public double Length { get; set; }
        public double Offset { get; set; }
        public SKPaint Paint { get; set; }
        public SKPath Path { get; set; }
        /// <summary>
        /// The constructor is internal, so only this assembly creates these; IsMajor and Value then
        /// stay read-only.
        /// </summary>
        internal CustomizeTickmarkEventArgs(bool isMajor, double value) {
            IsMajor = isMajor;
            Value = value;
        }
    }
}
