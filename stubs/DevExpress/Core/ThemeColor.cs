// Stand-in for the suite's ThemeColor markup extension (DevExpress.Maui.Core): a colour of the current
// theme by its role, taken from the theme's tonal palettes at the tone each role has in a light or
// a dark theme, with an optional alpha.
using System;
using DevExpress.Maui.Core.Themes.Palette;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Core {
    public enum ThemeColorKey {
        Primary, OnPrimary, Surface, OnSurface, SurfaceVariant, OnSurfaceVariant, Outline,
        SurfaceContainer, SurfaceContainerLow, SurfaceContainerHighest
    }

    [AcceptEmptyServiceProvider]
    public class ThemeColorExtension : IMarkupExtension<Color> {
        public ThemeColorKey Key { get; set; }
        public double Alpha { get; set; } = 1;

        public Color ProvideValue(IServiceProvider serviceProvider) {
            var theme = ThemeManager.Theme;
            (TonalPalette palette, int light, int dark) = Key switch {
                ThemeColorKey.Primary => (theme.Primary, 40, 80),
                ThemeColorKey.OnPrimary => (theme.Primary, 100, 20),
                ThemeColorKey.Surface => (theme.Neutral, 98, 6),
                ThemeColorKey.OnSurface => (theme.Neutral, 10, 90),
                ThemeColorKey.SurfaceVariant => (theme.NeutralVariant, 90, 30),
                ThemeColorKey.OnSurfaceVariant => (theme.NeutralVariant, 30, 80),
                ThemeColorKey.Outline => (theme.NeutralVariant, 50, 60),
                ThemeColorKey.SurfaceContainer => (theme.Neutral, 94, 12),
                ThemeColorKey.SurfaceContainerLow => (theme.Neutral, 96, 10),
                _ => (theme.Neutral, 90, 22),
            };
            return palette[ThemeManager.IsLightTheme ? light : dark].WithAlpha((float)Alpha);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
