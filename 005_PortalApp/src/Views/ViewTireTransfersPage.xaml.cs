/*
 * Tire transfers page code-behind: binds the view model, shows the saved user name, and runs the
 * view model's invoice filter either once typing pauses or when the invoice field loses focus,
 * plus the options popup, logout and exit.
 */
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ViewTireTransfersPage : ContentPage
{
    private readonly IDataService dataService;

    public ViewTireTransfersPage(ViewTireTransfersViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        BindingContext = viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ToolbarItems[1].Text = Preferences.Get("User", string.Empty);
        PageManager.FormatPageNavigation(this);
    }

    /// <summary>
    /// Source of the single pending delay; each keystroke cancels and replaces it.
    /// </summary>
    private CancellationTokenSource _debounceCts;

    // Leaving the invoice field filters at once.
    private void ScannerTextEdit_Unfocused(object sender, FocusEventArgs e)
    {
        // Cancelling keeps a pending delayed filter from running again after this immediate one.
        _debounceCts?.Cancel();
        ((ViewTireTransfersViewModel)BindingContext).HandleInvoiceFilter();
    }

    // Typing filters once the text has rested for 800 ms.
    private async void ScannerTextEdit_TextChanged(object sender, EventArgs e)
    {
        _debounceCts?.Cancel();
        _debounceCts = new CancellationTokenSource();
        // Keystrokes at 0, 300 and 600 ms cancel the first two waits, so the filter runs once, at
        // 1400 ms.
        var token = _debounceCts.Token;
        // A cancelled Task.Delay throws TaskCanceledException, caught here so a superseded wait
        // ends quietly.
        try
        {
            await Task.Delay(800, token);
            ((ViewTireTransfersViewModel)BindingContext).HandleInvoiceFilter();
        }
        catch (TaskCanceledException) { }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        // Only "Yes" swaps in a new AppShell built from the held data service.
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
            Application.Current.MainPage = new AppShell(dataService);
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
            Application.Current.Quit();
    }
}
