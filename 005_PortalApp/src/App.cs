/*
 * Sets up the app: it applies the saved theme, initialises the SQLite native provider, turns
 * display changes into a static orientation event, and builds the main window around an AppShell
 * that gets the injected data service. The window's lifecycle handlers share one Preferences key.
 * Stopped writes the current time to it, and Resumed reads it back. If three or more hours have
 * passed, the user is alerted and the shell is replaced with a new one. The reset removes the key,
 * so the next resume counts as a fresh start.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Services;
using PortalApp.Views;
#nullable enable

namespace PortalApp
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
        /// <summary>
        /// Raised with the new orientation whenever the main display info changes; because it is
        /// static, listeners subscribe on the type rather than on an App instance.
        /// </summary>
        public static event Action<DisplayOrientation>? OrientationChanged;
        private readonly IDataService? _dataService;

        public App(IDataService dataService)
        {
            // Set initial theme from saved preference
            if (Enum.TryParse<AppTheme>(Preferences.Get("app_theme", "Light"), out var savedTheme))
            {
                // Reached only when the stored text, or "Light" when nothing is stored, parses as
                // an AppTheme member; otherwise the theme is left as it is.
                Current.UserAppTheme = savedTheme;
            }

            // Registers the native SQLite provider, which has to happen before any SQLite
            // connection is opened by the services the shell uses.
            SQLitePCL.Batteries_V2.Init();

            InitializeComponent();

            // Subscribe to display info changes
            DeviceDisplay.Current.MainDisplayInfoChanged += OnMainDisplayInfoChanged;

            // Kept for CreateWindow and the inactivity reset, which both construct an AppShell
            // with it.
            _dataService = dataService;
        }

        protected override Window CreateWindow(IActivationState? activationState)
        {
            var window = new Window(new AppShell(_dataService));

            // Ticks are stored as a long so that HandleResumeAsync can rebuild a local DateTime
            // from them.
            window.Stopped += (_, _) =>
            {
                // Save last active time
                Preferences.Set("LastActiveTime", DateTime.Now.Ticks);
                AppLifecycle.OnStopped();
            };

            window.Resumed += (_, _) =>
            {
                // Discarded so the handler returns at once; AppLifecycle.OnResumed runs without
                // waiting for the check or its alert.
                _ = HandleResumeAsync();
                AppLifecycle.OnResumed();
            };
            return window;
        }

        private void OnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
        {
            OrientationChanged?.Invoke(e.DisplayInfo.Orientation);
        }

        private async Task HandleResumeAsync()
        {
            // Zero means either nothing was stored or the stored value could not be read.
            long lastActiveTicks = GetLastActiveTimeSafe();
            if (lastActiveTicks == 0) return; // No stored time → fresh start

            DateTime lastActive;
            try
            {
                // Throws when the ticks fall outside the DateTime range, which the catch treats as
                // a corrupt value.
                lastActive = new DateTime(lastActiveTicks, DateTimeKind.Local);
            }
            catch
            {
                // Invalid ticks, remove and treat as new launch
                Preferences.Remove("LastActiveTime");
                return;
            }

            // 🔹 Check if 3 hours have passed
            if (DateTime.Now - lastActive >= TimeSpan.FromHours(3))
            {
                // Example: stopped at 09:00 and resumed at 12:00 is exactly three hours, so the
                // reset runs; resuming at 11:59 does nothing.
                await HandleInactivityReset();
            }
        }

        private long GetLastActiveTimeSafe()
        {
            try
            {
                return Preferences.Get("LastActiveTime", 0L); // First try as long
            }
            catch
            {
                // Fallback: read raw stored value and try int → long
                try
                {
                    // Second attempt reads the same key as an int, which widens to long on return.
                    return Preferences.Get("LastActiveTime", 0);
                }
                catch
                {
                    // If all fails, remove the key and return 0
                    Preferences.Remove("LastActiveTime");
                    return 0L;
                }
            }
        }

        private async Task HandleInactivityReset()
        {
            var currentPage = Application.Current?.Windows[0].Page;
            // With no page on the first window there is nothing to show the alert on, so the
            // stored time is kept.
            if (currentPage == null) return;

            // Show a message
            await currentPage.DisplayAlert(
                "Session Expired",
                "You've been inactive for a while. The app will now restart.",
                "OK");

            // Remove stored active time
            Preferences.Remove("LastActiveTime");

            // Recreate the Shell
            Application.Current.Windows[0].Page = new AppShell(_dataService);
        }
    }
}
