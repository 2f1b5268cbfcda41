/*
 * Lets the user enter outgoing shipments through a page bound to the injected view model. Each
 * time the page appears, it finds the current user in the saved-user list kept in preferences and
 * shows their image and name in the toolbar. A popup opened by long press copies or pastes the
 * invoice text. The toolbar opens an options popup whose logout and exit handlers each ask for
 * confirmation first.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Scheduler;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.ComponentModel;
using System.Text.Json;

namespace PortalApp.Views;

public partial class EnterOutgoingShipmentsPage : ContentPage
{
    private readonly OutgoingShipmentsViewModel viewModel;
    private readonly IDataService dataService;
    public EnterOutgoingShipmentsPage(OutgoingShipmentsViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        // The "SavedUsers" preference holds the list as JSON.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty), (JsonSerializerOptions)null);

        // Both names are upper-cased, so "Ann" matches a saved "ANN".
        var appUser = savedUsers.First(au => au.UserName.ToUpper() == user.ToUpper());

        // Toolbar items are used by position: the first shows the user's image and the second
        // shows the name.
        ToolbarItems[0].IconImageSource = appUser.ImagePath;
        ToolbarItems[1].Text = user;
    }

    private void TextEdit_LongPress(object sender, HandledEventArgs e)
    {
        CopyPopup.IsOpen = true;
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Clipboard.SetTextAsync(InvoiceTB.Text);
        CopyPopup.IsOpen = false;
    }
    private async void PasteButton_Clicked(object sender, EventArgs e)
    {
        // Overwrites any text already in the invoice field.
        InvoiceTB.Text = await Clipboard.GetTextAsync();
        CopyPopup.IsOpen = false;
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        var result = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (result)
        {
            // A new shell replaces the whole navigation stack and reuses the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        var result = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (result)
        {
            Application.Current.Quit();
        }
    }
}
