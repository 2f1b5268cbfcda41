/*
 * Drives radial gauges on the fake platform and checks what they draw on their indicator layer,
 * pixel by pixel. Gauge builds a gauge around one scale, lays it out at 200 x 200 and copies every
 * paint of the indicators canvas into a bitmap. The returned function hands back the newest copy,
 * so a read after a value change sees whatever repaint that change set off. The tests cover needle
 * placement and clamping, custom drawing, easing from the shown value, refusal of a zero sweep,
 * and the progress bar's indeterminate mode with its hand-ticked timer.
 */
using DevExpress.Maui.Gauges;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Xunit;

namespace PortalApp.Tests.Suite.Gauges;

public class RadialGaugeTests {
    /// <summary>
    /// Runs GaugePlatform's setup, so the dispatcher, display and Application exist before any
    /// gauge is made.
    /// </summary>
    public RadialGaugeTests() => GaugePlatform.Init();

    // A full-circle scale fills a 200 x 200 gauge, centred at (100, 100), angles clockwise from 3 o'clock.
    static (RadialGauge gauge, Func<SKBitmap> indicators) Gauge(RadialScale scale) {
        var gauge = new RadialGauge();
        gauge.Scales.Add(scale);
        SKBitmap last = null;
        // Every paint replaces last, so only the newest frame is kept; it stays null until the
        // first paint.
        gauge.IndicatorsCanvas.PaintSurface += (_, e) => { using var image = e.Surface.Snapshot(); last = SKBitmap.FromImage(image); };
        ((ICrossPlatformLayout)gauge).CrossPlatformMeasure(200, 200);
        ((ICrossPlatformLayout)gauge).CrossPlatformArrange(new Rect(0, 0, 200, 200));
        // Asks for the first paint once layout is done.
        gauge.Invalidate();
        return (gauge, () => last);
    }

    [Fact]
    public void NeedleFollowsItsValueWithinTheScaleRange() {
        var needle = new NeedleIndicator { Value = 75, AllowAnimation = false };
        var scale = new RadialScale { StartValue = 0, EndValue = 100, StartAngle = 0, SweepAngle = 360 };
        scale.Indicators.Add(needle);
        var (_, indicators) = Gauge(scale);

        // 75 of 100 over 360 degrees is 270 degrees clockwise from 3 o'clock, which is 12 o'clock;
        // (100, 88) lies 12 px above the centre, and (112, 100) lies 12 px to its right.
        Assert.NotEqual(0, indicators().GetPixel(100, 88).Alpha);   // 75 of 100: straight up
        Assert.Equal(0, indicators().GetPixel(112, 100).Alpha);

        needle.Value = 150;                                          // past the end: held at 100, right
        // Held at 100, the needle turns the full 360 degrees, back to 3 o'clock.
        Assert.NotEqual(0, indicators().GetPixel(112, 100).Alpha);
        Assert.Equal(0, indicators().GetPixel(100, 88).Alpha);
    }

    [Fact]
    public void CustomDrawGetsTheDefaultNeedleToPaintItsOwnWay() {
        var needle = new NeedleIndicator { Value = 75, AllowAnimation = false };
        // The handler gets the default needle path and swaps in a red paint; a red pixel at 12
        // o'clock shows the needle was drawn with that paint.
        needle.CustomDraw += (_, e) => { Assert.NotNull(e.Path); e.Paint = new SKPaint { Color = SKColors.Red }; };
        var scale = new RadialScale { StartAngle = 0, SweepAngle = 360 };
        scale.Indicators.Add(needle);
        var (_, indicators) = Gauge(scale);

        Assert.Equal(SKColors.Red, indicators().GetPixel(100, 88));
    }

    [Fact]
    public void ANewValueEasesFromTheValueShownNow() {
        var needle = new NeedleIndicator { AnimationDuration = TimeSpan.FromMilliseconds(100) };
        var scale = new RadialScale();
        scale.Indicators.Add(needle);
        Gauge(scale);

        needle.Value = 100;
        needle.Value = 0;                     // turned back at once: no jump out to 100 first
        // With a 100 ms duration, this is read at once, so a value under 50 means the needle did
        // not first jump to 100.
        Assert.True(needle.CurrentValue < 50);
        // 150 ms outlasts the 100 ms animation, so the needle should have settled at 0.
        Thread.Sleep(150);
        Assert.Equal(0, needle.CurrentValue);
    }

    [Fact]
    public void AScaleWithNoSweepCannotBeDrawn() {
        var scale = new RadialScale { SweepAngle = 0 };
        // Creating the scale does not throw; the exception is expected while Gauge lays out and
        // paints it.
        Assert.Throws<ArgumentException>(() => Gauge(scale));
    }

    [Fact]
    public void ProgressBarLeavingIndeterminateModeGetsItsSettingsBackAndStopsRepainting() {
        var bar = new RadialProgressBar { EndValue = 10, Value = 4, AnimationDuration = TimeSpan.FromMilliseconds(200) };
        var indicator = bar.WaitIndicator;
        // The indicator's end follows Value 4, while its scale keeps EndValue 10.
        Assert.Equal(4, indicator.CurrentEndValue);
        Assert.Equal(10, ((RadialScale)indicator.Parent).EndValue);

        bar.IsIndeterminate = true;
        Assert.True(indicator.AllowAnimation);
        // Takes the newest timer, the one treated as started by indeterminate mode.
        var timer = GaugePlatform.Timers[^1];
        bar.IsIndeterminate = false;
        Assert.False(indicator.AllowAnimation);
        Assert.Equal(TimeSpan.FromMilliseconds(200), indicator.AnimationDuration);

        Thread.Sleep(20);
        // The tick comes after leaving the mode, so the timer should stop itself rather than keep
        // repainting.
        timer.Fire();
        Assert.False(timer.IsRunning);
    }
}
