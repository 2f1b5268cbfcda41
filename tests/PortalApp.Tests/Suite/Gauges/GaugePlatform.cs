// Test helper: what a tablet gives the gauges here, an app, a screen of density 1 and a dispatcher
// whose timers the tests tick by hand.
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;

namespace PortalApp.Tests.Suite.Gauges;

/// <summary>
/// Installs the fakes once per test process from its static constructor; Init is empty, and calling
/// it only makes sure that constructor has run before a test touches the platform.
/// </summary>
static class GaugePlatform {
    /// <summary>
    /// Each timer the dispatcher creates is added here and never removed, so the list spans all
    /// tests, and a test takes the one it just caused with Timers[^1].
    /// </summary>
    public static readonly List<Timer> Timers = new();

    static GaugePlatform() {
        DispatcherProvider.SetCurrent(new Provider());
        // DeviceDisplay.SetCurrent is not public, so it is called by reflection; if the method is
        // not found, the null result makes Invoke throw.
        typeof(DeviceDisplay).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new object[] { new Display() });
        // The ??= keeps an Application that is already in place.
        Application.Current ??= new Application();
    }
    public static void Init() { }

    sealed class Display : IDeviceDisplay {
        public bool KeepScreenOn { get; set; }
        /// <summary>
        /// At density 1, layout units and pixels are the same.
        /// </summary>
        public DisplayInfo MainDisplayInfo => new(800, 1280, 1, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        /// <summary>
        /// Handlers are dropped, so no change is ever reported.
        /// </summary>
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
    }
    sealed class Provider : IDispatcherProvider, IDispatcher {
        public IDispatcher GetForCurrentThread() => this;
        public bool IsDispatchRequired => false;
        /// <summary>
        /// Work runs inline on the caller's thread, and DispatchDelayed ignores its delay.
        /// </summary>
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);
        public IDispatcherTimer CreateTimer() { var t = new Timer(); Timers.Add(t); return t; }
    }
    public sealed class Timer : IDispatcherTimer {
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; }
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;
        /// <summary>
        /// Start and Stop only flip a flag; nothing ticks by itself, and Fire raises Tick at once
        /// whatever IsRunning or Interval say.
        /// </summary>
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
        public void Fire() => Tick?.Invoke(this, EventArgs.Empty);
    }
}
