// Stand-in for the suite's easing functions (DevExpress.Maui.Core): they map an animation's
// progress 0..1 to the share of the change shown.
using System;

namespace DevExpress.Maui.Core {
    public enum EasingMode { EaseIn, EaseOut, EaseInOut }

    public abstract class EasingFunctionBase {
        public EasingMode EasingMode { get; set; }

        public double Ease(double position) => EasingMode switch {
            EasingMode.EaseIn => EaseInCore(position),
            EasingMode.EaseOut => 1 - EaseInCore(1 - position),
            _ => position < 0.5 ? EaseInCore(position * 2) / 2 : 1 - EaseInCore((1 - position) * 2) / 2
        };
        protected abstract double EaseInCore(double position);
    }

    public class CubicEasingFunction : EasingFunctionBase {
        public CubicEasingFunction() { }
        public CubicEasingFunction(EasingMode mode) { EasingMode = mode; }
        protected override double EaseInCore(double t) => t * t * t;
    }

    public class BackEasingFunction : EasingFunctionBase {
        public BackEasingFunction(EasingMode mode) { EasingMode = mode; }
        public double Amplitude { get; set; } = 1;
        protected override double EaseInCore(double t) => t * t * t - t * Amplitude * Math.Sin(t * Math.PI);
    }

    public class ExponentialEasingFunction : EasingFunctionBase {
        public double Exponent { get; set; } = 2;
        protected override double EaseInCore(double t) => Exponent == 0 ? t : (Math.Exp(Exponent * t) - 1) / (Math.Exp(Exponent) - 1);
    }
}
