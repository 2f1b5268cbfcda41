// Stand-in for the gauges' rectangle helper (DevExpress.Maui.Gauges.Internal) that RadialGauge
// lays each inner scale out with.
using Microsoft.Maui;
using SkiaSharp;

namespace DevExpress.Maui.Gauges.Internal;

static class SKRectExtensions {
	public static SKRect WithPadding(this SKRect rect, Thickness padding) =>
		new SKRect(rect.Left + (float)padding.Left, rect.Top + (float)padding.Top, rect.Right - (float)padding.Right, rect.Bottom - (float)padding.Bottom);
}
