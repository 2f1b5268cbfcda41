/*
 * Acts as the Android application class hosting MAUI: the runtime creates it through the JNI
 * handle constructor, it delegates app creation to MauiProgram.CreateMauiApp, and its attribute
 * allows unencrypted HTTP traffic.
 */
using System;
using Android.App;
using Android.Runtime;
using Microsoft.Maui;

namespace PortalApp
{
    [Application(UsesCleartextTraffic = true)]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
    public partial class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {
    }
}
