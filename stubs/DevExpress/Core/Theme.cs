// Stand-in for the suite's theme and tonal palette (DevExpress.Maui.Core.Themes): tones 0 (black)
// to 100 (white) of the seed colour's hue; the neutral palettes keep the hue with little saturation.
using System;
using DevExpress.Maui.Core.Themes.Palette;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core.Themes {
    public class Theme {
        public Theme(Color seedColor) {
            Primary = new TonalPalette(seedColor);
            Neutral = new TonalPalette(seedColor, 0.04f);
            NeutralVariant = new TonalPalette(seedColor, 0.08f);
        }
        public TonalPalette Primary { get; }
        /// <summary>The seed's hue, nearly grey: surfaces and the text on them.</summary>
        public TonalPalette Neutral { get; }
        public TonalPalette NeutralVariant { get; }
    }
}

namespace DevExpress.Maui.Core.Themes.Palette {
    public class TonalPalette {
        readonly float hue, saturation;
        public TonalPalette(Color seedColor) {
            seedColor.ToHsl(out hue, out saturation, out _);
        }
        internal TonalPalette(Color seedColor, float saturation) : this(seedColor) {
            this.saturation = saturation;
        }
        public Color this[int tone] => Color.FromHsla(hue, saturation, Math.Clamp(tone, 0, 100) / 100f);
    }
}
