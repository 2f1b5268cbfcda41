// Stand-in for the progress bar's value arc (DevExpress.Maui.Gauges.Internal): a range from the
// scale's start to the value, kept within the scale's range; while waiting, an arc that runs along
// the scale instead.
using System;
using DevExpress.Maui.Core;

namespace DevExpress.Maui.Gauges.Internal {
    class WaitIndicator : RangeIndicator {
        double start, end = 1, value;
        DateTime waitStart;
        bool isWaiting;

        public double Start { get => start; set { start = value; UpdateRange(); } }
        public double End { get => end; set { end = value; UpdateRange(); } }
        public double Value { get => value; set => SetValue(value); }
        public bool IsCyclic { get; set; }
        public EasingFunctionBase WaitModeEasingFunc { get; set; }

        /// <summary>
        /// The arc's end moves to the value; a scale animates it when animation is allowed.
        /// </summary>
        public void SetValue(double value) {
            this.value = value;
            UpdateRange();
        }
        void UpdateRange() {
            StartValue = start;
            EndValue = Math.Clamp(value, Math.Min(start, end), Math.Max(start, end));
        }

        /// <summary>
        /// Reported as a value change, so the scale has the gauge repaint while the arc runs.
        /// </summary>
        public void StartWaitAnimation(bool isCyclic) {
            IsCyclic = isCyclic;
            waitStart = DateTime.Now;
            isWaiting = true;
            valueChanged?.Invoke(this, EventArgs.Empty);
        }
        public void StopWaitAnimation() {
            isWaiting = false;
            valueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One run per AnimationDuration: a quarter of the range goes round a full circle; on an
        /// open arc the head runs to the end in the first half and the tail follows in the second.
        /// </summary>
        (double start, double end) WaitRange() {
            double phase = (DateTime.Now - waitStart).TotalMilliseconds / AnimationDuration.TotalMilliseconds % 1;
            double Ease(double t) => WaitModeEasingFunc?.Ease(t) ?? t;
            double range = end - start;
            if(IsCyclic) {
                double head = start + range * Ease(phase);
                return (head, head + range / 4);
            }
            return (start + range * Ease(Math.Max(0, phase * 2 - 1)), start + range * Ease(Math.Min(1, phase * 2)));
        }
        protected internal override double CurrentStartValue => isWaiting ? WaitRange().start : base.CurrentStartValue;
        protected internal override double CurrentEndValue => isWaiting ? WaitRange().end : base.CurrentEndValue;
    }
}
