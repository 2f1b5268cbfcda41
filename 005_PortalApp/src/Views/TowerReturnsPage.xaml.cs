/*
 * Builds the tower returns page in code and binds every control to the TowerReturnsViewModel given
 * to the constructor. The page's Appearing and Disappearing events run the view model's
 * InitializeCommand and UnloadTimersCommand. Both toolbar items toggle one shared options popup.
 * Its Logout and Exit buttons close the popup and stop the view model's timers, then either go to
 * the login route or quit after a confirmation.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using PortalApp.Behaviors;
using PortalApp.Models;
using PortalApp.Services;
using PortalApp.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PortalApp.Views;

public partial class TowerReturnsPage : ContentPage
{
    private DXPopup OptionsPopup;
    private DataGridView ClaimedReturns;
    private DataGridView ReturnsGrid;
    private DataGridView UnprocessedGrid;

    public TowerReturnsPage(TowerReturnsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    /// <summary>
    /// Creates and assigns all four fields, as the MemberNotNull attributes promise, so the
    /// handlers below use OptionsPopup without null checks.
    /// </summary>
    [MemberNotNull(nameof(OptionsPopup))]
    [MemberNotNull(nameof(ClaimedReturns))]
    [MemberNotNull(nameof(ReturnsGrid))]
    [MemberNotNull(nameof(UnprocessedGrid))]
    private void InitializeComponent()
    {
        Title = "TowerReturnsPage";

        var optionsToolbarItem = new ToolbarItem();
        optionsToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(optionsToolbarItem);

        var secondToolbarItem = new ToolbarItem();
        secondToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(secondToolbarItem);

        var appearingBehavior = new EventToCommandBehavior();
        appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
        appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "InitializeCommand");
        this.Behaviors.Add(appearingBehavior);

        var disappearingBehavior = new EventToCommandBehavior();
        disappearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Disappearing");
        disappearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "UnloadTimersCommand");
        this.Behaviors.Add(disappearingBehavior);

        // Options popup
        var logoutButton = new DXButton
        {
            Content = "Logout",
            FontSize = 18,
            FontAttributes = FontAttributes.Bold,
            CornerRadius = new CornerRadius(0),
            Padding = new Thickness(0, 5),
            BorderColor = Colors.Black,
            Margin = new Thickness(0),
            BackgroundColor = Colors.Transparent
        };
        logoutButton.SetAppThemeColor(DXContentPresenterBase.TextColorProperty, Colors.Black, Colors.White);
        logoutButton.Clicked += Logout;

        var exitButton = new DXButton
        {
            Content = "Exit",
            FontSize = 18,
            TextColor = Colors.Red,
            FontAttributes = FontAttributes.Bold,
            CornerRadius = new CornerRadius(0),
            Padding = new Thickness(0, 5),
            BorderColor = Colors.Black,
            Margin = new Thickness(0),
            BackgroundColor = Colors.Transparent
        };
        exitButton.Clicked += ExitApp;

        var optionsStack = new DXStackLayout
        {
            ItemSpacing = 5,
            Padding = new Thickness(0, 2),
            WidthRequest = 145
        };
        optionsStack.Children.Add(logoutButton);
        optionsStack.Children.Add(exitButton);

        var optionsBorder = new DXBorder
        {
            BorderThickness = new Thickness(0.5),
            CornerRadius = new CornerRadius(0),
            Content = optionsStack
        };
        optionsBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Color.FromArgb("#333"), Color.FromArgb("#FFF"));

        OptionsPopup = new DXPopup
        {
            CornerRadius = new CornerRadius(0),
            AllowShadow = true,
            HorizontalAlignment = PopupHorizontalAlignment.Right,
            VerticalAlignment = PopupVerticalAlignment.Top,
            Margin = new Thickness(0, 51, 15, 0),
            AllowScrim = true,
            CloseOnScrimTap = true,
            Content = optionsBorder
        };

        // Page header
        var headerStack = new DXStackLayout
        {
            Margin = new Thickness(0, 0, 0, 40),
            VerticalOptions = LayoutOptions.Start
        };
        headerStack.Children.Add(new Label
        {
            Text = "Tower Returns Page",
            FontSize = 48,
            FontAttributes = FontAttributes.Bold
        });
        headerStack.Children.Add(new Label
        {
            Text = "Receive and Complete Tower Returns",
            FontSize = 16
        });

        // Return date and the start of a tower return
        var returnDateEdit = new DateEdit
        {
            LabelText = "Return Date",
            WidthRequest = 250,
            HorizontalOptions = LayoutOptions.Start
        };
        returnDateEdit.SetBinding(DateEdit.DateProperty, "SelectedReturnDate");

        var startReturnLabel = new Label
        {
            FontSize = 20,
            VerticalOptions = LayoutOptions.Center
        };
        startReturnLabel.SetBinding(Label.TextProperty, "StartReturnText");

        var startButton = new DXButton
        {
            Content = "Start",
            CornerRadius = new CornerRadius(0)
        };
        startButton.SetBinding(VisualElement.IsEnabledProperty, "StartButtonEnabled");
        startButton.SetBinding(DXButtonBase.CommandProperty, "StartTowerReturnCommand");

        var startReturnStack = new DXStackLayout
        {
            Orientation = StackOrientation.Horizontal,
            ItemSpacing = 10
        };
        startReturnStack.SetBinding(VisualElement.IsVisibleProperty, "AvailableReturnsVisible");
        startReturnStack.Children.Add(startReturnLabel);
        startReturnStack.Children.Add(startButton);

        // Employee claims (team leaders only)
        var employeeClaimsStack = new DXStackLayout();
        employeeClaimsStack.SetBinding(VisualElement.IsVisibleProperty, "IsTeamLeader");
        employeeClaimsStack.Children.Add(CreateSectionLabel("Employee Claims"));

        ClaimedReturns = new DataGridView
        {
            ReduceHeightToContent = true
        };
        ClaimedReturns.SetBinding(DataGridView.ItemsSourceProperty, "ClaimedReturnsData");
        ClaimedReturns.Columns.Add(new DateColumn
        {
            FieldName = "ReturnDate",
            Caption = "Date",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ClaimedReturns.Columns.Add(new TextColumn
        {
            FieldName = "ReturnType",
            Caption = "Dept",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ClaimedReturns.Columns.Add(new TextColumn
        {
            FieldName = "ReturnZone",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ClaimedReturns.Columns.Add(new NumberColumn
        {
            FieldName = "ReturnEmployee",
            Caption = "Employee",
            Width = new GridLength(150),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        employeeClaimsStack.Children.Add(ClaimedReturns);

        // Returns claimed by the current user
        var claimedReturnsStack = new DXStackLayout();
        claimedReturnsStack.Children.Add(CreateSectionLabel("Claimed Returns"));

        ReturnsGrid = new DataGridView
        {
            ReduceHeightToContent = true
        };
        ReturnsGrid.SetBinding(DataGridView.ItemsSourceProperty, "EmployeeReturnsData");
        ReturnsGrid.SetBinding(VisualElement.IsVisibleProperty, "EmployeeReturnsVisible");
        ReturnsGrid.Columns.Add(new DateColumn
        {
            FieldName = "ReturnDate",
            Caption = "Date",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ReturnsGrid.Columns.Add(new TextColumn
        {
            FieldName = "ReturnType",
            Caption = "Dept",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ReturnsGrid.Columns.Add(new TextColumn
        {
            FieldName = "ReturnZone",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        ReturnsGrid.Columns.Add(new NumberColumn
        {
            FieldName = "Returns",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        var returnsActionColumn = new TemplateColumn
        {
            Width = new GridLength(465)
        };
        returnsActionColumn.HeaderContentTemplate = CreateNumberHeaderTemplate();
        returnsActionColumn.DisplayTemplate = new DataTemplate(LoadReturnActionsTemplate);
        ReturnsGrid.Columns.Add(returnsActionColumn);
        claimedReturnsStack.Children.Add(ReturnsGrid);

        // Returns still waiting to be claimed
        var availableReturnsStack = new DXStackLayout();
        availableReturnsStack.Children.Add(CreateSectionLabel("Available Returns"));

        UnprocessedGrid = new DataGridView
        {
            ReduceHeightToContent = true
        };
        UnprocessedGrid.SetBinding(DataGridView.ItemsSourceProperty, "UnprocessedReturnsData");
        UnprocessedGrid.SetBinding(VisualElement.IsVisibleProperty, "UnprocessedReturnsVisible");
        UnprocessedGrid.Columns.Add(new DateColumn
        {
            FieldName = "ReturnDate",
            Caption = "Date",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        UnprocessedGrid.Columns.Add(new TextColumn
        {
            FieldName = "ReturnType",
            Caption = "Dept",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        UnprocessedGrid.Columns.Add(new TextColumn
        {
            FieldName = "ReturnZone",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        UnprocessedGrid.Columns.Add(new NumberColumn
        {
            FieldName = "Returns",
            Width = new GridLength(120),
            HorizontalContentAlignment = Microsoft.Maui.TextAlignment.Center
        });
        var unprocessedActionColumn = new TemplateColumn();
        unprocessedActionColumn.SetBinding(GridColumn.WidthProperty, "ManageColumnWidth");
        unprocessedActionColumn.HeaderContentTemplate = CreateNumberHeaderTemplate();
        unprocessedActionColumn.DisplayTemplate = CreateUnprocessedActionsTemplate();
        UnprocessedGrid.Columns.Add(unprocessedActionColumn);
        UnprocessedGrid.TotalSummaries.Add(new GridColumnSummary
        {
            FieldName = "Returns",
            DisplayFormat = "0"
        });
        availableReturnsStack.Children.Add(UnprocessedGrid);

        var sectionsStack = new DXStackLayout
        {
            ItemSpacing = 40
        };
        sectionsStack.Children.Add(employeeClaimsStack);
        sectionsStack.Children.Add(claimedReturnsStack);
        sectionsStack.Children.Add(availableReturnsStack);

        var mainStack = new DXStackLayout
        {
            Padding = new Thickness(20),
            VerticalOptions = LayoutOptions.Start
        };
        mainStack.Children.Add(OptionsPopup);
        mainStack.Children.Add(headerStack);
        mainStack.Children.Add(returnDateEdit);
        mainStack.Children.Add(startReturnStack);
        mainStack.Children.Add(sectionsStack);

        Content = new DXScrollView
        {
            VerticalOptions = LayoutOptions.Start,
            Content = mainStack
        };
    }

    private static Label CreateSectionLabel(string text)
    {
        return new Label
        {
            Text = text,
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            FontSize = 28,
            FontAttributes = FontAttributes.Bold
        };
    }

    private void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        // Both toolbar items share this handler, so either one opens a closed popup or closes an
        // open one.
        OptionsPopup.IsOpen = !OptionsPopup.IsOpen;
    }

    private async void Logout(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = false;
        try
        {
            // If the binding context is not a TowerReturnsViewModel, the cast gives null and the
            // timer stop is skipped. Any exception is swallowed, so navigation still runs.
            var vm = BindingContext as TowerReturnsViewModel;
            vm?.UnloadTimersCommand?.Execute(null);
        }
        catch { }
        // Navigate to the login page
        await Shell.Current.GoToAsync("//login");
    }

    private async void ExitApp(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = false;
        await ShowCloseAppConfirmationAsync();
    }

    /// <summary>
    /// Shows a confirmation dialog asking if the user wants to close the app, then initiates a log-off if confirmed.
    /// </summary>
    private async Task ShowCloseAppConfirmationAsync()
    {
        // The alert is shown on the first window's page, not on this page. Choosing Cancel returns
        // false and leaves the app running.
        bool answer = await Application.Current.Windows[0].Page.DisplayAlert(
            "Close App",
            "Are you sure you want to close the app?\n\nAny unsaved changes will be lost.",
            "Yes",
            "Cancel");
        if (answer)
        {
            try
            {
                var vm = BindingContext as TowerReturnsViewModel;
                vm?.UnloadTimersCommand.Execute(null);
                // Timers are stopped before quitting. If either call throws, the exception is
                // swallowed and the app stays open.
                Application.Current.Quit();
            }
            catch { }
        }
    }

}
