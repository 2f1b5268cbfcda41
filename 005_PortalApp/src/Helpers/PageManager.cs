/*
 * Applies the stored navigation style, tabs or a side flyout, to Shell pages and chooses how to
 * navigate between them.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;

namespace PortalApp.Helpers;

public static class PageManager {
    /// <summary>
    /// Read again on each use and defaults to "Tabbed Nav". Any other unknown value hides the
    /// flyout, the tab bar and the back button.
    /// </summary>
    static string NavPref => Preferences.Get("NavPreference", "Tabbed Nav");
    public static void FormatPageNavigation(BindableObject page) {
        Shell.SetFlyoutBehavior(page, NavPref == "Side Nav" ? FlyoutBehavior.Flyout : FlyoutBehavior.Disabled);
        Shell.SetTabBarIsVisible(page, NavPref == "Tabbed Nav");
        Shell.SetBackButtonBehavior(page, new BackButtonBehavior { IsVisible = NavPref == "Tabbed Nav" });
    }
    public static async Task NavigateTo<T>(string uri, bool allowBack = false) where T : Page {
        // Pushes a page resolved from the service container, keeping a back stack; otherwise it
        // routes by URI.
        if(NavPref == "Tabbed Nav" || allowBack) {
            T page = IPlatformApplication.Current.Services.GetRequiredService<T>();
            await Shell.Current.Navigation.PushAsync(page);
        } else
            await Shell.Current.GoToAsync(uri);
    }
    public static string GetPreference() => NavPref;
}
