/*
 * Shows the warehouse productivity report page and the toolbar and navigation around it. Each time
 * the page appears, it reads the logged-in user and the saved-user list from Preferences to set
 * the toolbar avatar and name, then adjusts navigation for the chosen layout. A left or right
 * swipe slides the report presenter off screen, runs the matching view-model command to change the
 * content, and slides it back in from the other side. The toolbar opens an options popup that
 * offers logout and exit.
 */
using PortalApp.ViewModels;
using PortalApp.Models;
using PortalApp.Interfaces;
using System.Text.Json;
using PortalApp.Helpers;

namespace PortalApp.Views;

public partial class WarehouseProductivityPage : ContentPage
{
    private readonly WarehouseProductivityViewModel viewModel;
    private readonly IDataService dataService;
    /// <summary>
    /// The view model becomes the BindingContext, and the data service is kept only for building a
    /// new AppShell on logout.
    /// </summary>
    public WarehouseProductivityPage(WarehouseProductivityViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Get the logged-in user from Preferences
        var username = Preferences.Get("User", string.Empty);

        // Get the saved users from Preferences
        var json = Preferences.Get("SavedUsers", string.Empty);
        var list = JsonSerializer.Deserialize<List<SavedUser>>(json, (JsonSerializerOptions?)null);

        // Get the imagePath of the loggedIn user from list
        var avatarUser = list.First(au => au.UserName.ToUpper() == username.ToUpper());

        // Set toolbar items to logged in username and image
        ToolbarItems[0].IconImageSource = avatarUser.ImagePath;
        ToolbarItems[1].Text = username;

        PageManager.FormatPageNavigation(this);

        // Only the "Side Nav" preference scrolls the flyout to the top, closes it if it is open,
        // and shows a back button.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented == true)
            {
                Shell.Current.FlyoutIsPresented = false;
            }

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior()
            {
                IsVisible = true
            });
        }
    }

    private async void OnSwiped(object sender, SwipedEventArgs e)
    {
        bool toLeft = e.Direction == SwipeDirection.Left;
        // The width is read at swipe time, so the slide distance always matches the presenter's
        // current size.
        double containerWidth = ReportPresenter.Width;

        // The view-model command runs between the exit and entry animations, so the content
        // changes while the presenter is off screen and invisible.
        await AnimatePresenterAsync(ReportPresenter, containerWidth, toLeft, async () =>
        {
            if (toLeft)
            {
                viewModel?.ReportSwipedLeftCommand?.Execute(null);
            }
            else
            {
                viewModel?.ReportSwipedRightCommand?.Execute(null);
            }

            // This waits 50 ms after the command runs before the presenter is moved for the entry
            // animation.
            await Task.Delay(50);
        });
    }

    private async Task AnimatePresenterAsync(ContentPresenter presenter, double containerWidth, bool toLeft, Func<Task> updateContent)
    {
        // With a width of 400, a left swipe gives an offset of -400, so the presenter exits to the
        // left and then enters from +400 on the right.
        double offset = toLeft ? -containerWidth : containerWidth;

        // Animate exit (off-screen + fade out)
        await Task.WhenAll(
            presenter.TranslateTo(offset, 0, 200, Easing.CubicIn),
            presenter.FadeTo(0, 200)
        );

        // Swap content
        if (updateContent != null)
            await updateContent();

        // Placing the presenter at the opposite offset with zero opacity makes the new content
        // slide in from the side opposite its exit.
        presenter.TranslationX = -offset;
        presenter.Opacity = 0;

        // Animate entry (slide in + fade in)
        await Task.WhenAll(
            presenter.TranslateTo(0, 0, 200, Easing.CubicOut),
            presenter.FadeTo(1, 200)
        );
    }


    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    async void Logout(object sender, EventArgs e)
    {
        // Show alert to confirm the logout
        bool confirmed = await Application.Current.MainPage.DisplayAlert("Confirm Logout",
                                                                         "are you sure you want to log out?",
                                                                         "Yes",
                                                                         "No");

        if (confirmed)
        {
            // Switch to AppShell
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    async void ExitApp(object sender, EventArgs e)
    {
        // Show alert to confirm the exit
        bool confirmExit = await Application.Current.MainPage.DisplayAlert("Exit",
                                                                           "Do you really want to exit the app?",
                                                                           "Yes",
                                                                           "No");

        if (confirmExit)
        {
            Application.Current.Quit();
        }
    }
}
