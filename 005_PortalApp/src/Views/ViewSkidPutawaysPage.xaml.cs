/*
 * Code-behind for a grid of skid putaway returns. On appearing, it shows the saved user's picture
 * and name in the toolbar. A long press on a row opens an edit/delete popup for that return. Text
 * typed into an editor filters the view model's data after a pause, on completion, or on losing
 * focus. Toolbar handlers open an options popup, log out or quit the app.
 */
using DevExpress.Maui.Editors;
using PortalApp.Helpers;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ViewSkidPutawaysPage : ContentPage
{
    private readonly ViewSkidPutawaysViewModel viewModel;
    private readonly IDataService dataService;
    /// <summary>
    /// Holds the pending filter delay so that each new keystroke can cancel the one before it.
    /// </summary>
    private CancellationTokenSource? _cts;

    public ViewSkidPutawaysPage(ViewSkidPutawaysViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var savedUserName = Preferences.Get("User", string.Empty);
        var savedUsersPath = Preferences.Get("SavedUsers", string.Empty);
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersPath);
        // Names are compared upper-cased, so case does not matter. First throws if no saved user
        // matches the stored name.
        var storedUser = savedUsers!.First(au => au.UserName.ToUpper() == savedUserName.ToUpper());
        ((MenuItem)ToolbarItems[0]).IconImageSource = storedUser.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = savedUserName;
    }

    private int EditId { get; set; }

    private void DataGridView_LongPress(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        var returns = e.Item as ReturnSkidPutaway;

        // Rows of any other type leave the popup closed. Both buttons receive the same ReturnId as
        // their command parameter.
        if (returns != null)
        {
            EditButton.CommandParameter = returns.ReturnId;
            DeleteButton.CommandParameter = returns.ReturnId;
            ActionPopup.IsOpen = true;
        }
    }

    protected void OnEditFormClosing(object sender, EventArgs e)
    {
        KeyboardHelper.HideKeyboard();
        LineCodeText.Unfocus();
        SkidNumberText.Unfocus();
    }

    private void TextEdit_Unfocused(object sender, FocusEventArgs e)
    {
        // Unlike the change and completion handlers, losing focus skips empty text.
        if (sender is TextEdit textEdit && !string.IsNullOrEmpty(textEdit.Text))
        {
            viewModel.FilterData(textEdit.Text);
        }
    }

    private async void TextEdit_TextChanged(object sender, EventArgs e)
    {
        _cts?.Cancel();
        _cts = new CancellationTokenSource();

        try
        {
            // Typing "A" and then "B" 300 ms later cancels the first delay, which throws
            // TaskCanceledException and is ignored. FilterData then runs once, 800 ms after "B".
            await Task.Delay(800, _cts.Token);

            if (sender is TextEdit textEdit)
            {
                viewModel.FilterData(textEdit.Text);
            }
        }
        catch (TaskCanceledException)
        {
        }
    }

    private void TextEdit_Completed(object sender, EventArgs e)
    {
        if (sender is TextEdit textEdit)
        {
            viewModel.FilterData(textEdit.Text);
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current!.MainPage!.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
        {
            // Replaces the whole navigation root with a new shell and passes the same data service
            // along.
            Application.Current!.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current!.MainPage!.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
        {
            Application.Current!.Quit();
        }
    }
}
