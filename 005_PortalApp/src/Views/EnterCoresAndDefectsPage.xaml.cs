/*
 * Code-behind for a page that takes scanner input and lists core and defect items in a grid,
 * handing the actual work to the injected view model. The view model raises TextHandled after it
 * processes scanned text, and the page responds by refocusing the scanner editor. That editor's
 * Focused handler then hides the Android soft keyboard, so scans keep landing there without the
 * keyboard showing. The toolbar shows the logged-in user's name and image, read from preferences
 * each time the page appears, and a popup offers logout and exit behind confirmation dialogs.
 */
using Android.Views;
using DevExpress.Maui.Controls;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.ComponentModel;
using System.Text.Json;
using MenuItem = Microsoft.Maui.Controls.MenuItem;


namespace PortalApp.Views;

public partial class EnterCoresAndDefectsPage : ContentPage
{
    EnterCoresAndDefectsViewModel viewModel;
    IDataService dataService;
    public EnterCoresAndDefectsPage(EnterCoresAndDefectsViewModel viewModel, IDataService _dataService)
    {
        InitializeComponent();

        this.viewModel = viewModel;
        BindingContext = this.viewModel;

        this.viewModel.TextHandled += OnTextHandled;
        dataService = _dataService;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        var user = Preferences.Get("User", string.Empty);

        // Requires SavedUsers to hold a JSON list with an entry whose name matches User ignoring
        // case; an empty setting makes deserialization throw, and no match makes First throw.
        var savedUserList = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty));
        var savedUser = savedUserList.First(au => au.UserName.ToUpper() == user.ToUpper());

        ((MenuItem)ToolbarItems[0]).IconImageSource = savedUser.ImagePath;
        ((MenuItem)ToolbarItems[1]).Text = user;
    }


    private void ScannerTextEdit_Completed(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(this.ScannerTextEdit.Text))
        {
            this.viewModel.HandleScannedText();
        }
    }

    private void SkidItemsGrid_LongPress(object? sender, DataGridGestureEventArgs e)
    {
        CoreDefectItem? item = e.Item as CoreDefectItem;

        if (item != null)
        {
            // Both buttons get the row's Id as their command parameter before the menu opens, so
            // edit or delete acts on the pressed row.
            EditButton.CommandParameter = item.Id;
            DeleteButton.CommandParameter = item.Id;
            this.viewModel.OpenContextMenu();
        }
    }

    private void NewSkidPopup_Closing(object? sender, CancelEventArgs e)
    {

    }
    private void AddItemPopup_Closing(object? sender, CancelEventArgs e)
    {

    }
    protected async void OnTextHandled(object? sender, EventArgs e)
    {
        // Refocusing readies the editor for the next scan and fires ScannerTextEdit_Focused.
        ScannerTextEdit.Focus();
    }

    private void ScannerTextEdit_Focused(object? sender, FocusEventArgs e)
    {
        var textEdit = (TextEdit)sender!;
        var nativeView = textEdit?.Handler?.PlatformView as Android.Views.View;
        if (nativeView is null) return;

        var imm = nativeView.Context?
                            .GetSystemService(Android.Content.Context.InputMethodService)
                                as Android.Views.InputMethods.InputMethodManager;

        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // give the editor a moment to actually receive focus
            await Task.Delay(10);

            imm?.HideSoftInputFromWindow(nativeView.WindowToken, 0);
        });
    }


    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }

    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer == true)
        {
            // A fresh shell, built with the same data service, replaces the whole page stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer == true)
        {
            Application.Current.Quit();
        }
    }
}
