/*
 * Bit flags choosing which canvas layers to redraw; Both sets Indicators and Background together.
 */
namespace DevExpress.Maui.Gauges.Internal;
using DevExpress.Maui.Core;
using System;

[Flags]
enum CanvasToInvalidate {
	None = 0,
	Indicators = 1,
	Background = 2,
	Both = Indicators | Background
}
