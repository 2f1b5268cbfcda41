/*
 * Code-behind for an inspection page bound to the injected view model. It shows the signed-in
 * user's picture and name in the toolbar, saves comments when the comment box loses focus, and
 * offers logout and exit behind yes/no prompts. Landscape is forced on appearing and reset on
 * disappearing, so those overrides stay paired.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ForkliftInspectionPage : ContentPage
{
	private readonly ForkliftInspectionViewModel viewModel;
	private readonly IDataService dataService;

	public ForkliftInspectionPage(ForkliftInspectionViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();
		this.viewModel = viewModel;
		BindingContext = this.viewModel;
		this.dataService = dataService;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		OrientationService.SetLandscape();
		var currentUserName = Preferences.Get("User", string.Empty);
		var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
		// Names match ignoring case; First throws unless a saved user matches the stored name.
		var user = savedUsers.First(au => au.UserName.ToUpper() == currentUserName.ToUpper());

		((MenuItem)ToolbarItems[0]).IconImageSource = user.ImagePath;
		((MenuItem)ToolbarItems[1]).Text = currentUserName;
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		OrientationService.Reset();
	}

	private void CommentTextbox_Unfocused(object sender, FocusEventArgs e)
	{
		// Comments are saved each time the box loses focus, not per keystroke.
		viewModel.SaveComments();
	}

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");

        if (answer)
        {
            // A fresh shell replaces the whole page tree, reusing the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        var answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
}
