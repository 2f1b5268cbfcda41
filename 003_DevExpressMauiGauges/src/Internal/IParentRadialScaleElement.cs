/*
 * Adds a matrix and pivot returned by reference, so callers can edit them in place.
 */
namespace DevExpress.Maui.Gauges.Internal;
using SkiaSharp;

interface IParentRadialScaleElement : IRadialScaleElement {
	ref SKMatrix Matrix { get; }
	ref SKPoint Pivot { get; }
}
