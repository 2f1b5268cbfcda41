/*
 * Public choice of three placements: Inside, Outside or Center.
 */
namespace DevExpress.Maui.Gauges;

public enum RadialScaleElementPosition {
	Inside,
	Outside,
	Center
}
