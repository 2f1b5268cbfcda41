/*
 * Binds the page to its view model, shows the stored user's image and name on the toolbar, and
 * filters invoices from scanner input. Text changes are debounced by 800 ms and losing focus
 * filters at once. The toolbar handlers open an options popup, or log out or quit after
 * confirmation.
 */
using Microsoft.Maui.Controls;
namespace PortalApp.Views;

public partial class ViewPartTransfersPage : ContentPage
{
    readonly ViewModels.ViewPartTransfersViewModel viewModel;
    readonly Interfaces.IDataService dataService;

    /// <summary>
    /// Replaced on every text change, so cancelling it drops only the newest pending filter.
    /// </summary>
    CancellationTokenSource _debounceCts;

    public ViewPartTransfersPage(ViewModels.ViewPartTransfersViewModel viewModel, Interfaces.IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;

        // Focus is requested once the native handler is attached.
        ScannerTextEdit.HandlerChanged += (s, e) => ScannerTextEdit.Focus();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        string user = Preferences.Get("User", string.Empty);
        var contacts = System.Text.Json.JsonSerializer.Deserialize<List<Models.SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        // Names are compared upper-cased, so "bob" matches "BOB". First throws if no saved user
        // matches.
        var match = contacts.First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = match.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;
    }

    //Ensure invoice scan information is maintained
    private void ScannerTextEdit_Unfocused(object sender, FocusEventArgs e)
    {
        // Cancels any pending debounced filter so it does not run a second time after this
        // immediate one.
        _debounceCts?.Cancel();
        viewModel.HandleInvoiceFilter();
    }

    private async void ScannerTextEdit_TextChanged(object sender, EventArgs e)
    {
        _debounceCts?.Cancel();
        _debounceCts = new CancellationTokenSource();
        var token = _debounceCts.Token;

        try
        {
            // Each keystroke restarts the wait. With input at 0, 300 and 500 ms, only the last
            // change survives, and the filter runs at about 1300 ms.
            await Task.Delay(800, token);
            if (!token.IsCancellationRequested)
            {
                viewModel.HandleInvoiceFilter();
            }
        }
        catch (TaskCanceledException) {  }
    }

    #region Logout/Exit App

    // Options click handler
    private void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    // Logout click handler
    private async void Logout(object? sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer)
        {
            // A new shell replaces the whole current navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    //Exit App click handler
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");

        if (answer)
        {
            Application.Current.Quit();
        }
    }

    #endregion
}
