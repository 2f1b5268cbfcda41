// Stand-in for MAUI's Android-only MauiApplication and MauiAppCompatActivity (Microsoft.Maui on
// Android). The application builds the app in OnCreate through CreateMauiApp, as Android starts it;
// the activity runs the Android lifecycle handlers on create and hands a back press to the MAUI
// window, so Shell and NavigationPage go back, and closes when nothing is left to go back to.
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
            Current = this;
            IPlatformApplication.Current = this;
        }

        public static MauiApplication Current { get; private set; }

        public IServiceProvider Services { get; protected set; }

        public IApplication Application { get; protected set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            IPlatformApplication.Current?.Services?.GetService<ILifecycleEventService>()?
                .InvokeEvents<AndroidLifecycle.OnCreate>(nameof(AndroidLifecycle.OnCreate), del => del(this, savedInstanceState));
        }

        public override void OnBackPressed()
        {
            var window = IPlatformApplication.Current?.Application?.Windows.FirstOrDefault();
            if (window?.BackButtonClicked() != true)
                base.OnBackPressed();
        }
    }
}

namespace Microsoft.Maui.Platform
{
    public static class ContextExtensions
    {
        // Android pixels to device-independent units, by the display's density.
        public static double FromPixels(this Android.Content.Context self, double pixels)
            => pixels / Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Density;
    }
}
