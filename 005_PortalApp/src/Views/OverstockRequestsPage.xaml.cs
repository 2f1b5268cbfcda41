using PortalApp.Behaviors;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace PortalApp.Views;

public partial class OverstockRequestsPage : ContentPage
{
    // Declare the view model and data service
    readonly OverstockRequestsViewModel viewModel;
    readonly IDataService dataService;

    /// <summary>
    /// Initializes a new instance of the OverstockRequestsPage class.
    /// </summary>
    /// <param name="viewModel">
    /// The OverstockRequestsViewModel instance to be used for binding data to the page.
    /// </param>
    /// <param name="dataService">
    /// The IDataService instance to be used for data operations.
    /// </param>
    public OverstockRequestsPage(OverstockRequestsViewModel viewModel, IDataService dataService)
    {
        // Initialize the components defined in the XAML file
        InitializeComponent();

        // Assign the viewModel to the private field and set the page's BindingContext
        this.viewModel = viewModel;
        BindingContext = this.viewModel;

        // Hook up the SizeChanged event to a handler method
        this.SizeChanged += OnPageSizeChanged;

        // Initialize the width of the page
        var temp = Width;

        // Assign the dataService
        this.dataService = dataService;
    }

    /// <summary>
    /// Handles the Appearing event of the page.
    /// Gets the User preference and then sets the Image source and Text for the buttons in the toolbar.
    /// Finally the page navigation is repositioned and the sidenav and flyout bar are hidden.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Retrieve the current user from preferences
        var user = Microsoft.Maui.Storage.Preferences.Get("User", string.Empty);

        // Deserialize the JSON string to a List of SavedUser objects
        var userList = JsonSerializer.Deserialize<List<SavedUser>>(Microsoft.Maui.Storage.Preferences.Get("SavedUsers", string.Empty));
        // Deserialize throws on an empty "SavedUsers" preference, and First throws when no saved
        // user matches the "User" name. Names match ignoring case. Index 0 of ToolbarItems gets
        // the icon and index 1 the name, following their XAML order.
        var savedUser = userList.First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = (ImageSource)savedUser.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;

        Helpers.PageManager.FormatPageNavigation(this);
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            // The flyout is closed only if it is open, so a closed flyout is not set again.
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            // In side-nav mode the back button is forced visible on this page.
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior() { IsVisible = true });
        }
    }

    /// <summary>
    /// Handles the SizeChanged event for the page.
    /// </summary>
    void OnPageSizeChanged(object sender, EventArgs e)
    {
    }

    private void CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        if (e.Item is OverstockRequest request)
        {
            // Runs once per cell, so every cell of a row gets the same tint. These three cases
            // never overlap, and an unfulfilled request without priority keeps the default
            // background.
            if (request.IsFulfilled && !request.Priority)
                e.BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0d, 200d, 0d, 0.3);
            if (!request.IsFulfilled && request.Priority)
                e.BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(200d, 0d, 0d, 0.3);
            if (request.IsFulfilled && request.Priority)
                e.BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0d, 0d, 200d, 0.3);
        }
        var temp = Width;
    }

    private void RequestGrid_Tap(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (e.Item is OverstockRequest request)
        {
            // Taps whose item is not an OverstockRequest, such as header taps, do nothing.
            viewModel.HandleTap(request);
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        // Both toolbar items open the same logout/exit popup.
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout",
            "are you sure you want to log out?", "Yes", "No");

        if (answer)
        {
            // Replacing MainPage with a new AppShell drops the current navigation stack. The same
            // dataService is passed on.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert("Exit",
            "Do you really want to exit the app?", "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
}
