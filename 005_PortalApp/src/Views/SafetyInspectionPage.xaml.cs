/*
 * Shows two floor-map scroll views and slides between them on swipe gestures, notifying the view
 * model of each swipe before animating. The only state the animation keeps is the index of the
 * visible map: each transition reads it, reveals the next map, and writes the new index back once
 * the slide finishes. When the page appears, the toolbar shows the current user's name and saved
 * image. Toolbar actions open an options popup, or log out or quit after confirmation.
 */
using PortalApp.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using System.Threading.Tasks;
using System.Text.Json;
using PortalApp.Interfaces;
using PortalApp.Models;
namespace PortalApp.Views;

public partial class SafetyInspectionPage : ContentPage
{
    readonly SafetyInspectionViewModel viewModel;
    readonly IDataService dataService;
    double currentScale = 1;
    double startScale = 1;
    double xOffset = 0;
    double yOffset = 0;
    List<ScrollView> Maps;
    /// <summary>
    /// Index into Maps of the map currently on screen; it changes only after a slide completes.
    /// </summary>
    int currentMapIndex = 0;

    private enum SwipeDirection { Left, Right }
    
    public SafetyInspectionPage(SafetyInspectionViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        Maps = new() { MainFloorMap, UpstairsMap };
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        // Expects SavedUsers to hold a JSON list with an entry whose UserName matches User
        // ignoring case; First throws if none does.
        var savedUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).First(au => au.UserName.ToUpper() == user.ToUpper());
        ToolbarItems[0].IconImageSource = savedUser.ImagePath;
        ToolbarItems[1].Text =user;
    }

    async void AnimateSwipeLeft(object sender, SwipedEventArgs e)
    {
        viewModel.HandleSwipe();
        await AnimateMapTransition(SwipeDirection.Left);
    }

    async void AnimateSwipeRight(object sender, SwipedEventArgs e)
    {
        viewModel.HandleSwipe();
        await AnimateMapTransition(SwipeDirection.Right);
    }

    async Task AnimateMapTransition(SwipeDirection direction)
    {
        int currentIndex = currentMapIndex;
        int enteringIndex;
        if (direction == SwipeDirection.Left)
        {
            enteringIndex = (currentMapIndex + 1) % Maps.Count;
        }
        else
        {
            // Adding Maps.Count keeps the value non-negative, since C# % keeps the sign of the
            // dividend: with two maps at index 0, (0 - 1 + 2) % 2 = 1.
            enteringIndex = (currentMapIndex - 1 + Maps.Count) % Maps.Count;
        }

        ScrollView leavingMap = Maps[currentIndex];
        ScrollView enteringMap = Maps[enteringIndex];
        enteringMap.IsVisible = true;

        double width = leavingMap.Width;
        // The entering map starts one full width off the side opposite its travel, so both maps
        // move together in the same direction.
        enteringMap.TranslationX = (direction == SwipeDirection.Left) ? width : -width;

        await Task.WhenAll(
            leavingMap.TranslateTo((direction == SwipeDirection.Left) ? -width : width, 0, 250, Easing.CubicIn),
            enteringMap.TranslateTo(0, 0, 250, Easing.CubicOut)
        );
        // Hiding the leaving map and resetting its offset lets it enter cleanly on a later swipe.
        leavingMap.IsVisible = false;
        leavingMap.TranslationX = 0;
        currentMapIndex = enteringIndex;
    }
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", $"are you sure you want to log out?", "Yes", "No");
        if (answer)
        {
            // Replacing MainPage with a new shell discards this page and its navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", $"Do you really want to exit the app?", "Yes", "No");
        if (answer)
        {
            Application.Current.Quit();
        }
    }
}
