/*
 * Per-label customization arguments for a tickmark. The value is fixed, while the text, font,
 * color and offset can be changed by a handler.
 */
using DevExpress.Maui.Gauges.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;

namespace DevExpress.Maui.Gauges {
    public sealed class CustomizeTickmarkLabelEventArgs : EventArgs {
        public double Value { get; }
        public string Label { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Color LabelColor { get; set; }
        public double LabelOffset { get; set; }

        /// <summary>
        /// Sets only Value. Text, font family and color stay null, FontSize and LabelOffset stay
        /// zero, and FontAttributes keeps its default.
        /// </summary>
        internal CustomizeTickmarkLabelEventArgs(double currentValue) {
            Value = currentValue;
        }
        /// <summary>
        /// Seeds every property from the scale's current settings. The text comes from the scale's
        /// value formatting and the color from its resolved appearance, so a handler only needs to
        /// change what differs.
        /// </summary>
        internal CustomizeTickmarkLabelEventArgs(double currentValue, RadialScale scale) {
            Value = currentValue;
            Label = scale.FormatValue(currentValue);
            FontFamily = scale.TickmarkLabelFontFamily;
            FontSize = scale.TickmarkLabelFontSize;
            FontAttributes = scale.TickmarkLabelFontAttributes;
            LabelColor = scale.ActualAppearance.TickmarkLabelColor;
            LabelOffset = scale.TickmarkLabelOffset;
        }
    }
}
