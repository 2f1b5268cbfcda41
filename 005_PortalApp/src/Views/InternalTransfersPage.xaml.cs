/*
 * Code-behind for a transfers page with a scanner entry box. On appearing, it sets the toolbar's
 * icon and name from the current user in saved preferences, and adjusts navigation for side-nav
 * mode. Scanner text goes to the view model's ScannerTextboxUnfocused when the box completes or
 * loses focus. The shared textChanging flag keeps a Completed followed by Unfocused from making
 * that call twice. The view model's SubmissionComplete event returns focus to the scanner, whose
 * Focused handler hides the Android soft keyboard.
 */
using Android.Views.InputMethods;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Storage;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;
public partial class InternalTransfersPage : ContentPage
{
    private InternalTransfersViewModel viewModel;
    private readonly IDataService dataService;
    /// <summary>
    /// Completed sets this and leaves it set, so the Unfocused that follows skips the call and
    /// clears it; Unfocused sets and clears it around its own call.
    /// </summary>
    private bool textChanging = false;

    public InternalTransfersPage(InternalTransfersViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        viewModel.SubmissionComplete += OnSubmitted;
        this.dataService = dataService;
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();

        string user = Preferences.Get("User", string.Empty);
        string savedUsers = Preferences.Get("SavedUsers", string.Empty);

        List<SavedUser> users = JsonSerializer.Deserialize<List<SavedUser>>(savedUsers)!;
        // Names are matched case-insensitively by upper-casing both sides, and First throws if no
        // saved user matches.
        SavedUser? auth = users.First(us => us.UserName.ToUpper() == user.ToUpper());

        (ToolbarItems[0] as ToolbarItem)!.IconImageSource = auth?.ImagePath;
        (ToolbarItems[1] as ToolbarItem)!.Text = user;

        PageManager.FormatPageNavigation(this);

        // In side navigation the flyout is scrolled to the top and closed, and a back button is
        // shown.
        if (PageManager.GetPreference() == "Side Nav")
        {
            var shell = Application.Current?.Windows[0].Page as AppShell;
            shell?.FlyoutScrollView?.ScrollTo(0, 0, false);
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior {IsVisible = true});
        }
    }
    private void ScannerTextEdit_Unfocused(object sender, FocusEventArgs e)
    {
        var textEdit = sender as TextEdit;
        if (textEdit != null && !string.IsNullOrEmpty(textEdit.Text) && !textChanging)
        {
            textChanging = true;
            viewModel.ScannerTextboxUnfocused();
            textChanging = false;
        }
        else
        {
            textChanging = false;
        }
    }
    protected void OnSubmitted(object sender, EventArgs e)
    {
        // Focusing raises ScannerTextEdit_Focused, which hides the keyboard again, ready for the
        // next scan.
        ScannerTextEdit.Focus();
    }
    private void ScannerTextEdit_Focused(object sender, FocusEventArgs e)
    {
        var x = (TextEdit)sender;

        if (x.Handler?.PlatformView is not Android.Views.View platformView)
            return;

        var imm = platformView.Context?.GetSystemService("input_method") as InputMethodManager;

        // Hiding is queued on the main thread after a 10 ms delay, so it runs after the focus
        // change.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Task.Delay(10);

            imm?.HideSoftInputFromWindow(platformView.WindowToken, 0);
        });
    }

    private void ScannerTextEdit_Completed(object sender, EventArgs e)
    {
        var textEdit = sender as TextEdit;
        if (textEdit != null && !string.IsNullOrEmpty(textEdit.Text) && !textChanging)
        {
            textChanging = true;
            viewModel.ScannerTextboxUnfocused();
        }
    }
    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    async void Logout(object sender, EventArgs e)
    {

        bool ans = await App.Current!.MainPage!.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        {
            if (ans == true)
            {
                // A new AppShell replaces the whole page stack, returning to the shell's start
                // page.
                App.Current!.MainPage = new AppShell(dataService);
            }

        }
    }
    async void ExitApp(object sender, EventArgs e)
    {

        bool ans = await Application.Current!.MainPage!.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        {
            if (ans == true)
            {
                Application.Current!.Quit();
            }

        }
    }
}
