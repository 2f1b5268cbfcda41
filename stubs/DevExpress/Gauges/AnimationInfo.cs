// Stand-in for the gauges' animation record (DevExpress.Maui.Gauges.Internal): the values an
// indicator eases between and when that runs; the end follows the duration, even mid-run.
using System;

namespace DevExpress.Maui.Gauges.Internal;

class AnimationInfo {
	public AnimationInfo(double oldValue, double newValue, DateTime startTime, TimeSpan animationDuration) {
		OldValue = oldValue;
		NewValue = newValue;
		StartTime = startTime;
		AnimationDuration = animationDuration;
	}
	public double OldValue { get; set; }
	public double NewValue { get; set; }
	public DateTime StartTime { get; set; }
	public TimeSpan AnimationDuration { get; set; }
	public DateTime EndTime => StartTime + AnimationDuration;
}
