/*
 * Code-behind for a MAUI page that shows returns receiving data in a DevExpress grid, bound to an
 * injected view model. Each time the page appears, it finds the current user in a saved-user JSON
 * list kept in Preferences and shows their image and name on the first two toolbar items. A custom
 * total summary adds up "left/right" pair strings in the NewCompleted and CoreCompleted columns,
 * keeping running totals in fields between summary events. The toolbar handlers open an options
 * popup, log out to a fresh shell, or quit the app after a confirmation.
 */
using PortalApp.Behaviors;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.ViewModels;
using System.Text.Json;

namespace PortalApp.Views;

public partial class ReturnsReceivingPage : ContentPage
{
    private readonly ReturnsReceivingViewModel viewModel;
    private readonly IDataService dataService;

    public ReturnsReceivingPage(ReturnsReceivingViewModel viewModel, IDataService dataService)
	{
		InitializeComponent();
        this.viewModel = viewModel;
        // The view model is the binding context, so XAML bindings resolve against it.
        BindingContext = this.viewModel;
        this.dataService = dataService;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The stored user name is compared with each saved user's UserName after both are
        // upper-cased, so the match ignores case.
        var user = Preferences.Get("User", string.Empty);
        var savedUser = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty))
                                      .First(au => au.UserName.ToUpper() == user.ToUpper());
        ((MenuItem)this.ToolbarItems[0]).IconImageSource = savedUser.ImagePath;
        ((MenuItem)this.ToolbarItems[1]).Text = user;
    }


    #region Running totals in summaries
    /// <summary>
    /// These totals persist between summary callbacks: Start resets them, each Calculate adds one
    /// row, and Finalize writes them out, so they are valid only within one summary pass.
    /// </summary>
    private int newCompletedLeft = 0;
    private int newCompletedRight = 0;
    private int coreCompletedLeft = 0;
    private int coreCompletedRight = 0;

    private void DataGridView_CustomSummary(object sender, DevExpress.Maui.DataGrid.CustomSummaryEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            //New Completed
            if (e.FieldName == "NewCompleted")
            {
                //Initialize
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Start)
                {
                    newCompletedLeft = 0;
                    newCompletedRight = 0;
                }

                //Calculate
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Calculate)
                {
                    // Only values that split into exactly two parts count. For example, rows "3/5"
                    // and "2/4" total "5/9". A part that fails to parse adds 0 because TryParse
                    // sets its output to 0, so "x/4" adds 0 left and 4 right.
                    string value = e.FieldValue?.ToString();

                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        var parts = value.Split('/');
                        if (parts.Length == 2)
                        {
                            int.TryParse(parts[0], out int left);
                            int.TryParse(parts[1], out int right);
                            newCompletedLeft += left;
                            newCompletedRight += right;
                        }
                    }
                }

                //Finalize
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Finalize)
                {
                    // The grid shows the two summed halves in the same "left/right" form as the
                    // cells.
                    e.TotalValue = $"{newCompletedLeft}/{newCompletedRight}";
                }
            }

            //Core Completed
            if (e.FieldName == "CoreCompleted")
            {
                //Initialize
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Start)
                {
                    // CoreCompleted keeps its own pair of totals, so its values never mix with the
                    // NewCompleted sums.
                    coreCompletedLeft = 0;
                    coreCompletedRight = 0;
                }

                //Calculate
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Calculate)
                {
                    string value = e.FieldValue?.ToString();

                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        var parts = value.Split('/');
                        if (parts.Length == 2)
                        {
                            int.TryParse(parts[0], out int left);
                            int.TryParse(parts[1], out int right);
                            coreCompletedLeft += left;
                            coreCompletedRight += right;
                        }
                    }
                }

                //Finalize
                if (e.SummaryProcess == DevExpress.Maui.Core.DataSummaryProcess.Finalize)
                {
                    e.TotalValue = $"{coreCompletedLeft}/{coreCompletedRight}";
                }
            }
        }
    }
    #endregion


    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        // The options popup holds the logout and exit choices.
        this.OptionsPopup.IsOpen = true;
    }


    private async void Logout(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Confirm Logout",
                                                            "are you sure you want to log out?",
                                                            "Yes", "No"))
        {
            // Replacing MainPage with a new AppShell that shares the same data service discards
            // this page and its navigation stack.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }

    private async void ExitApp(object sender, EventArgs e)
    {
        if (await Application.Current.MainPage.DisplayAlert("Exit",
                                                            "Do you really want to exit the app?",
                                                            "Yes", "No"))
        {
            // The app quits only if the user confirms the prompt.
            Application.Current.Quit();
        }
    }
} 
