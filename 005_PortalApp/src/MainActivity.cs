/*
 * Serves as the Android launcher activity for the MAUI app. On creation it applies the saved
 * fullscreen preference, which defaults to fullscreen. It also intercepts the back button: while
 * the current navigation stack holds more than one page, back navigates normally; on a root page
 * it asks before quitting.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Storage;
using System;

namespace PortalApp
{
    /// <summary>
    /// The listed configuration changes, such as rotation and keyboard changes, are handled by the
    /// running activity instead of destroying and recreating it.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Restore fullscreen state
            bool enable = Preferences.Get("Fullscreen", true);
            // Must run after base.OnCreate, because Window and its DecorView are set up there.
            SetFullscreen(enable);
        }

        // Handle Back Press
        public override void OnBackPressed()
        {
            // With no main page there is nothing to inspect, so the default back behaviour
            // applies.
            var currentPage = Microsoft.Maui.Controls.Application.Current?.MainPage;
            if (currentPage == null)
            {
                base.OnBackPressed();
                return;
            }

            // Determine if we're on the root page
            bool isRootPage = true;

            if (currentPage is Microsoft.Maui.Controls.Shell shell)
            {
                // For a Shell, this reads the navigation stack of the current section inside the
                // current item; a missing stack counts as the root.
                var navStack = shell.CurrentItem?.CurrentItem?.Navigation?.NavigationStack;
                // A count of one means only the root page is on the stack, so there is nothing to
                // pop.
                isRootPage = navStack == null || navStack.Count <= 1;
            }
            else if (currentPage is Microsoft.Maui.Controls.NavigationPage navPage)
            {
                isRootPage = navPage.Navigation.NavigationStack.Count <= 1;
                // The exit alert is then shown from the page the navigation page currently
                // displays.
                currentPage = navPage.CurrentPage;
            }

            // On the root the back press is consumed: base.OnBackPressed is not called, so the
            // activity stays open unless the user answers Yes.
            if (isRootPage)
            {
                // Show “Exit app?” alert
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    bool answer = await currentPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
                    if (answer)
                        Microsoft.Maui.Controls.Application.Current.Quit();
                });
            }
            else
            {
                // Normal back navigation
                base.OnBackPressed();
            }
        }

        // Call this method to toggle fullscreen
        public void SetFullscreen(bool enable)
        {
            // Before the activity has a window there is nothing to change.
            var window = this.Window;
            if (window == null) return;

            if (enable)
            {
                // The flags are cast because the property is typed as StatusBarVisibility;
                // ImmersiveSticky lets a swipe show the bars briefly before they hide again.
                window.DecorView.SystemUiVisibility =
                    (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky
                                          | SystemUiFlags.HideNavigation
                                          | SystemUiFlags.Fullscreen);

                window.AddFlags(WindowManagerFlags.Fullscreen);
            }
            else
            {
                // Leaving fullscreen clears the immersive flags and the window fullscreen flag,
                // then gives the now visible status bar a dark colour.
                window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                window.ClearFlags(WindowManagerFlags.Fullscreen);
                this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#1E1E1E"));
            }
        }
    }
}
