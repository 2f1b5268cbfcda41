/*
 * Code-behind for the skid putaway entry page: it binds the injected view model, clears focus from
 * the two entry fields whenever the view model reports a finished submission, and shows the
 * current user's image and name in the toolbar each time the page appears. An options popup offers
 * logout, which rebuilds the shell, and exit, each behind a yes/no prompt.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class EnterSkidPutawaysPage : ContentPage
{
    private readonly EnterSkidPutawaysViewModel viewModel;

    /// <summary>
    /// Held only so logout can build a fresh AppShell with it.
    /// </summary>
    private readonly IDataService dataService;


    public EnterSkidPutawaysPage(EnterSkidPutawaysViewModel viewModel, IDataService dataService)
	{
        InitializeComponent();

        this.viewModel = viewModel;

        BindingContext = this.viewModel;

        // Each finished submission, not each page visit, triggers the keyboard and focus reset.
        viewModel.SubmissionComplete += OnSubmissionComplete;

        this.dataService = dataService;

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var fileName = Preferences.Get("User", string.Empty);

        var savedUsers = JsonSerializer.Deserialize<List<Models.SavedUser>>(Preferences.Get("SavedUsers", string.Empty));

        // Both names are upper-cased so the match ignores case; First throws if no saved user
        // matches the stored name.
        var thisUser = savedUsers.First(au => au.UserName.ToUpper() == fileName.ToUpper());

        // Relies on toolbar order: item 0 shows the user's image, item 1 the user name.
        var toolbarIcon = ((ToolbarItem)ToolbarItems[0]);
#pragma warning disable CS8602 // Dereference of a possibly null reference.
        toolbarIcon.IconImageSource = thisUser.ImagePath;
#pragma warning restore CS8602 // Dereference of a possibly null reference.
        ((ToolbarItem)ToolbarItems[1]).Text = fileName;
    }

    protected async void OnSubmissionComplete(object sender, EventArgs e)
    {
        KeyboardHelper.HideKeyboard();

        LineCodeText.Unfocus();
        SkidNumberText.Unfocus();
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var answer = await App.Current.MainPage!.DisplayAlert(
            "Confirm Logout",
            "are you sure you want to log out?",
            "Yes",
            "No");

        if (answer)
        {
            // Replacing MainPage drops the current navigation stack for a new shell.
            App.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var answer = await App.Current.MainPage.DisplayAlert(
            "Exit",
            "Do you really want to exit the app?",
            "Yes",
            "No");

        if (answer)
        {
            App.Current.Quit();
        }
    }
}
