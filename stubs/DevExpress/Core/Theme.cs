// Stand-in for the suite's theme and tonal palette (DevExpress.Maui.Core.Themes): tones 0 (black)
// to 100 (white) of the seed colour's hue.
using System;
using DevExpress.Maui.Core.Themes.Palette;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core.Themes {
    public class Theme {
        public Theme(Color seedColor) {
            Primary = new TonalPalette(seedColor);
        }
        public TonalPalette Primary { get; }
    }
}

namespace DevExpress.Maui.Core.Themes.Palette {
    public class TonalPalette {
        readonly float hue, saturation;
        public TonalPalette(Color seedColor) {
            seedColor.ToHsl(out hue, out saturation, out _);
        }
        public Color this[int tone] => Color.FromHsla(hue, saturation, Math.Clamp(tone, 0, 100) / 100f);
    }
}
