// Stand-in for the part of RadialGauge (DevExpress.Maui.Gauges) that 003's RadialGauge.cs hands its
// canvases' paint events to: each canvas paints its layer of every scale.
using SkiaSharp.Views.Maui;

namespace DevExpress.Maui.Gauges {
    public partial class RadialGauge {
        void OnPaintBackground(object sender, SKPaintSurfaceEventArgs e) => Draw(e.Surface.Canvas, s => s.Draw(e.Surface.Canvas));
        void OnPaintIndicators(object sender, SKPaintSurfaceEventArgs e) => Draw(e.Surface.Canvas, s => s.DrawIndicators(e.Surface.Canvas));
    }
}
