/*
 * Declares an animation descriptor, a settable change handler and a read-only flag saying whether
 * animation is allowed.
 */
namespace DevExpress.Maui.Gauges;
using System;
using DevExpress.Maui.Gauges.Internal;

interface IValueChanged {
	AnimationInfo AnimationInfo { get; set; }
	EventHandler ValueChanged { get; set; }
	bool AllowAnimation { get; }
}
