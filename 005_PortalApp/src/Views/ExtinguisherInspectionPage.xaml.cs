/*
 * Runs a fire extinguisher inspection page that binds to its view model and shows two floor maps,
 * sliding between them when the user swipes. Each swipe first notifies the view model, then
 * animates the outgoing and incoming maps together and records which map is showing. On appearing,
 * the toolbar shows the logged-in user's name and that user's saved image. The toolbar also opens
 * an options popup, and logout and exit each ask for confirmation first.
 */
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ExtinguisherInspectionPage : ContentPage
{
    private readonly ExtinguisherInspectionViewModel viewModel;
    private double xOffset;
    private double yOffset;
    /// <summary>
    /// The list order sets the swipe order, MainFloorMap then UpstairsMap, and currentMapIndex
    /// names the visible one.
    /// </summary>
    private List<ScrollView> Maps;
    private int currentMapIndex = 0;

    private double currentScale = 1;
    private double startScale = 1;

    private readonly IDataService dataService;

    public ExtinguisherInspectionPage(ExtinguisherInspectionViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.BindingContext = this.viewModel;
        Maps = new List<ScrollView>() { MainFloorMap, UpstairsMap };
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        var savedUser = Preferences.Get("User", string.Empty);
        var imagePath = JsonSerializer.Deserialize<List<PortalApp.Models.SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // The user list is read from preferences and matched to the current user ignoring case;
        // First needs at least one match.
        PortalApp.Models.SavedUser userImage = imagePath.First(au => au.UserName.ToUpper() == savedUser.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = userImage.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = savedUser;
    }

    private async void AnimateSwipeLeft(object sender, SwipedEventArgs e)
    {
        viewModel.HandleSwipe();
        await AnimateMapTransition(SwipeDirection.Left);
    }

    private async void AnimateSwipeRight(object sender, SwipedEventArgs e)
    {
        viewModel.HandleSwipe();
        await AnimateMapTransition(SwipeDirection.Right);
    }

    private async Task AnimateMapTransition(SwipeDirection direction)
    {
        int leavingIndex = currentMapIndex;
        int enteringIndex;

        if (direction == SwipeDirection.Left)
        {
            enteringIndex = (currentMapIndex + 1) % Maps.Count;
        }
        else
        {
            // Adding Maps.Count keeps the value non-negative before the modulo: with two maps at
            // index 0, (0 - 1 + 2) % 2 = 1, so a right swipe wraps to UpstairsMap.
            enteringIndex = (currentMapIndex - 1 + Maps.Count) % Maps.Count; // swipe right
        }

        var leavingMap = Maps[leavingIndex];
        var enteringMap = Maps[enteringIndex];
        enteringMap.IsVisible = true;
        // The incoming map starts one full width off-screen, on the side opposite the direction
        // the outgoing map leaves.
        double width = leavingMap.Width;

        // Starting positions
        enteringMap.TranslationX = direction == SwipeDirection.Left ? width : -width;

        // Animate both maps
        await Task.WhenAll
        (
            leavingMap.TranslateTo(direction == SwipeDirection.Left ? -width : width, 0, 250, Easing.CubicIn),
            enteringMap.TranslateTo(0, 0, 250, Easing.CubicOut)
        );

        leavingMap.IsVisible = false;
        // Resetting the offset after hiding lets this map start cleanly from its set position next
        // time it enters.
        leavingMap.TranslationX = 0;

        currentMapIndex = enteringIndex;
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        this.OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // A fresh AppShell replaces the whole page stack and receives the same data service.
            Application.Current.MainPage = new AppShell(this.dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Application.Current.Quit();
        }
    }
}
