using System.Text.Json;
using PortalApp.Models;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using DevExpress.Maui.CollectionView;
using PortalApp.Behaviors;

namespace PortalApp.Views;

/// <summary>
/// Settings page with download progress popup and navigation mode change detection
/// </summary>
public partial class SettingsPage : ContentPage
{
    /// <summary>
    /// Subscribed in the constructor and never unsubscribed here, so the view model keeps this page
    /// alive and raises NavModeChanged on it for as long as both exist.
    /// </summary>
    readonly SettingsViewModel viewModel;
    readonly IDataService dataService;
    
    public SettingsPage(SettingsViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.dataService = dataService;
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.viewModel.NavModeChanged += OnNavModeChanged;
    }
    
    protected override void OnAppearing()
    {
        base.OnAppearing();

        string currentUser = Preferences.Get("User", string.Empty);

        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Matches case-insensitively by upper-casing both names; First throws if no saved user
        // matches the "User" preference.
        SavedUser savedUser = savedUsers.First(au => au.UserName.ToUpper() == currentUser.ToUpper());

        // Relies on toolbar order from the XAML: item 0 shows the user image, item 1 the user
        // name; both open OptionsPopup.
        MenuItem compactSearch = (MenuItem)ToolbarItems[0];
        compactSearch.IconImageSource = savedUser.ImagePath;
        MenuItem currentUserItem = (MenuItem)ToolbarItems[1];
        currentUserItem.Text = currentUser;
        
        // Apply page formatting using centralized settings
        PageManager.FormatPageNavigation(this);
        
        // Ensure flyout is closed to prevent second flyout on other pages
        if (Shell.Current.FlyoutIsPresented)
        {
            Shell.Current.FlyoutIsPresented = false;
        }
    }
   
    /// <summary>
    /// Event handler for when the NavMode is changed
    /// </summary>
    /// <param name="sender">The settings viewmodel containing the offending update</param>
    /// <param name="e"></param>
    public async void OnNavModeChanged(object sender, EventArgs e)
    {
        // Reformats this page immediately so the new mode shows before any restart prompt.
        PageManager.FormatPageNavigation(this);
        
        if (PageManager.GetPreference() == "Tabbed Nav")
        {
            // Check if we're already in TabBar mode
            if (Shell.Current?.CurrentItem is not TabBar)
            {
                // Need to restart to switch from FlyoutShell to TabBar
                string title = "Confirm Restart";
                string message = "Some changes may only take affect after restarting the app, restart now?";
                string confirm = "Yes";
                string cancel = "No";

                bool answer = await Application.Current.Windows[0].Page.DisplayAlert(title, message, confirm, cancel);
                if (answer)
                {
                    // Replacing the root page with a new AppShell rebuilds the shell so the TabBar
                    // layout takes effect; answering No leaves the old shell until next launch.
                    Application.Current.Windows[0].Page = new AppShell(dataService);
                }
            }
        }       
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }      

    private async void Logout(object sender, EventArgs e)
    {
    	// Prompt to confirm logout
    	string title = "Confirm Logout";
        string message = "are you sure you want to log out?";
        string confirm = "Yes";
        string cancel = "No";
        
        bool answer = await Application.Current.Windows[0].Page.DisplayAlert(title, message, confirm, cancel);
    	if (answer)
       	{
       		// Reset app status and load new login page
       		Application.Current.Windows[0].Page = new AppShell(dataService);
       	}	
    }

    /// <summary>
    /// Event handler for the exit app button
    /// </summary>
    /// <param name="sender">The button that raised the event</param>
    /// <param name="e"></param>
    private async void ExitApp(object sender, EventArgs e)
    {
        string title = "Exit";
        string message = "Do you really want to exit the app?";
        string confirm = "Yes";
        string cancel = "No";

        bool answer = await Application.Current.Windows[0].Page.DisplayAlert(title, message, confirm, cancel);
        if (answer)
        {
            // Quit ends the whole application, unlike Logout, which only swaps the root page.
            Application.Current.Quit();
        }
    }
}
