/*
 * Builds the warehouse inspection page in code: an area picker, a hazard legend, an inspection
 * header, a section-by-section checklist grid and two popups, all bound to the injected view
 * model. Appearing runs InitializeCommand. Left and right swipes on the form run
 * NextSectionCommand and PrevSectionCommand. Taps on the grid's editable columns go to
 * ViewModel.HandleRowTap, and toolbar items open a popup for logout or exit.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using PortalApp.Behaviors;
using PortalApp.Converters;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class WarehouseInspectionPage : ContentPage
{
    /// <summary>
    /// Assigned in InitializeComponent; the null-forgiving initializer only silences nullable
    /// warnings until then.
    /// </summary>
    private DXPopup OptionsPopup = null!;
    private DXStackLayout ContentRoot = null!;

    private WarehouseInspectionViewModel ViewModel { get; }

    public WarehouseInspectionPage(WarehouseInspectionViewModel viewModel)
    {
        ViewModel = viewModel;
        // Must run before any toolbar click, because ToolbarItem_Clicked uses OptionsPopup, which
        // this call creates.
        InitializeComponent();
        BindingContext = viewModel;
    }

    private void InitializeComponent()
    {
        var boolToColorConverter = new BoolToColorConverter();
        var inverseEqualityConverter = new InverseEqualityConverter();
        var equalityConverter = new EqualityConverter();

        Resources = new ResourceDictionary();
        Resources.Add("BooltoColorConverter", boolToColorConverter);
        Resources.Add("InverseEqualityConverter", inverseEqualityConverter);
        Resources.Add("EqualityConverter", equalityConverter);

        var firstToolbarItem = new ToolbarItem { Text = "Menu" };
        firstToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(firstToolbarItem);
        var secondToolbarItem = new ToolbarItem { Text = "Menu" };
        secondToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(secondToolbarItem);

        var appearingBehavior = new EventToCommandBehavior();
        appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
        appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "InitializeCommand");
        Behaviors.Add(appearingBehavior);

        // Options menu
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

        // Title
        var titleStack = new DXStackLayout
        {
            Margin = new Thickness(0, 0, 0, 40),
            VerticalOptions = LayoutOptions.Start
        };
        titleStack.Children.Add(new Label { Text = "Monthly Warehouse Inspection", FontSize = 48, FontAttributes = FontAttributes.Bold });
        titleStack.Children.Add(new Label { Text = "Conduct Monthly Warehouse Inspection", FontSize = 16 });

        // Area selection and hazard legend
        var areaCombo = new ComboBoxEdit
        {
            LabelText = "Area",
            WidthRequest = 200,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.End
        };
        areaCombo.SetBinding(ItemsEditBase.ItemsSourceProperty, "AreaList");
        areaCombo.SetBinding(ComboBoxEdit.SelectedValueProperty, "SelectedArea");

        var legendGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            HorizontalOptions = LayoutOptions.End,
            Margin = new Thickness(0, 0, 0, 10)
        };
        legendGrid.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Class 'A' Hazards: " }, 0, 0);
        legendGrid.Add(new Label { Text = "High risk hazard/situation" }, 1, 0);
        legendGrid.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Class 'B' Hazards: " }, 0, 1);
        legendGrid.Add(new Label { Text = "Medium risk hazard/situation" }, 1, 1);
        legendGrid.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Class 'C' Hazards: " }, 0, 2);
        legendGrid.Add(new Label { Text = "Low risk hazard/situation" }, 1, 2);

        var areaWrap = new DXWrapLayout
        {
            Orientation = StackOrientation.Horizontal,
            ItemAlignment = LayoutItemAlignment.SpaceBetween,
            Margin = new Thickness(0, 0, 0, 10)
        };
        areaWrap.Children.Add(areaCombo);
        areaWrap.Children.Add(legendGrid);

        // Inspection header
        var dateStack = new DXStackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
        dateStack.Children.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Inspection Date: " });
        var dateLabel = new Label();
        dateLabel.SetBinding(Label.TextProperty, "InspectionDate");
        dateStack.Children.Add(dateLabel);

        var statusStack = new DXStackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
        statusStack.Children.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Status: " });
        var statusLabel = new Label();
        statusLabel.SetBinding(Label.TextProperty, "InspectionStatus");
        statusStack.Children.Add(statusLabel);

        var userStack = new DXStackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
        userStack.Children.Add(new Label { FontAttributes = FontAttributes.Bold, Text = "Team Member: " });
        var userLabel = new Label();
        userLabel.SetBinding(Label.TextProperty, "User");
        userStack.Children.Add(userLabel);

        var completeButton = new DXButton
        {
            Content = "Complete",
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Padding = new Thickness(20, 5),
            CornerRadius = new CornerRadius(0)
        };
        completeButton.SetBinding(VisualElement.IsEnabledProperty, "CompleteButtonEnabled");
        completeButton.SetBinding(DXButtonBase.CommandProperty, "CompleteInspectionCommand");

        var headerWrap = new DXWrapLayout
        {
            FlowDirection = FlowDirection.LeftToRight,
            ItemAlignment = LayoutItemAlignment.SpaceAround,
            Padding = new Thickness(0, 20)
        };
        headerWrap.Children.Add(dateStack);
        headerWrap.Children.Add(statusStack);
        headerWrap.Children.Add(userStack);
        headerWrap.Children.Add(completeButton);

        var headerBorder = new DXBorder
        {
            BorderThickness = new Thickness(0.01),
            Content = headerWrap
        };
        headerBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);

        // Inspection form
        var sectionSwipeView = new SwipeView();
        var nextSectionSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
        nextSectionSwipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "NextSectionCommand");
        sectionSwipeView.GestureRecognizers.Add(nextSectionSwipe);
        var prevSectionSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
        prevSectionSwipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "PrevSectionCommand");
        sectionSwipeView.GestureRecognizers.Add(prevSectionSwipe);

        var formStack = new DXStackLayout();
        formStack.SetBinding(VisualElement.IsVisibleProperty, "InspectionFormVisible");

        var indicatorList = new CollectionView
        {
            ItemsLayout = LinearItemsLayout.Horizontal,
            ItemTemplate = SectionIndicatorTemplate
        };
        indicatorList.SetBinding(ItemsView.ItemsSourceProperty, "SectionIndicators");

        var indicatorStack = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 10)
        };
        indicatorStack.Children.Add(indicatorList);
        formStack.Children.Add(indicatorStack);

        var formBorder = new DXBorder
        {
            BorderThickness = new Thickness(0.01),
            Margin = new Thickness(0, 0, 0, 40)
        };
        formBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);

        var columnHeaderGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(400)),
                new ColumnDefinition(new GridLength(80)),
                new ColumnDefinition(new GridLength(80)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(100))
            },
            RowDefinitions =
            {
                new RowDefinition(new GridLength(50))
            }
        };

        var sectionNameLabel = new Label
        {
            FontSize = 18,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        sectionNameLabel.SetBinding(Label.TextProperty, "SectionName");
        var sectionNameBorder = new DXBorder
        {
            BorderThickness = new Thickness(0),
            Padding = new Thickness(10, 0),
            Content = sectionNameLabel
        };
        sectionNameBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        columnHeaderGrid.Add(sectionNameBorder, 0, 0);

        var okayBorder = new DXBorder
        {
            BorderThickness = new Thickness(0),
            Content = new Label
            {
                Text = "Okay",
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }
        };
        okayBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        columnHeaderGrid.Add(okayBorder, 1, 0);

        var issueBorder = new DXBorder
        {
            BorderThickness = new Thickness(0),
            Content = new Label
            {
                Text = "Issue",
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }
        };
        issueBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        columnHeaderGrid.Add(issueBorder, 2, 0);

        var commentBorder = new DXBorder
        {
            BorderThickness = new Thickness(0),
            Content = new Label
            {
                Text = "Comments/Recommendations",
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }
        };
        commentBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        commentBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("SectionNumber", converter: inverseEqualityConverter, converterParameter: "24"));
        columnHeaderGrid.Add(commentBorder, 3, 0);

        var hazardClassBorder = new DXBorder
        {
            BorderThickness = new Thickness(0),
            Content = new Label
            {
                Text = "Hazard Class",
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            }
        };
        hazardClassBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        hazardClassBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("SectionNumber", converter: inverseEqualityConverter, converterParameter: "24"));
        columnHeaderGrid.Add(hazardClassBorder, 4, 0);

        ContentRoot = new DXStackLayout();
        ContentRoot.Children.Add(columnHeaderGrid);

        var dataGrid = new DataGridView
        {
            IsColumnHeaderVisible = false,
            ReduceHeightToContent = true
        };
        dataGrid.SetBinding(DataGridView.ItemsSourceProperty, "SectionData");
        dataGrid.Tap += DataGridView_Tap;

        dataGrid.Columns.Add(new TextColumn { FieldName = "Description", Width = new GridLength(400) });
        dataGrid.Columns.Add(new CheckBoxColumn { FieldName = "InspectionOkay", Width = new GridLength(80) });
        dataGrid.Columns.Add(new CheckBoxColumn { FieldName = "InspectionIssue", Width = new GridLength(80) });

        var commentColumn = new TextColumn { FieldName = "InspectionComment", Width = GridLength.Star };
        commentColumn.SetBinding(GridColumn.IsVisibleProperty, new Binding("SectionNumber", converter: inverseEqualityConverter, converterParameter: "24"));
        dataGrid.Columns.Add(commentColumn);

        var hazardClassColumn = new ComboBoxColumn { FieldName = "IssueHazardClass", Width = new GridLength(100) };
        hazardClassColumn.SetBinding(PickerColumn.ItemsSourceProperty, "HazardList");
        hazardClassColumn.SetBinding(GridColumn.IsVisibleProperty, new Binding("SectionNumber", converter: inverseEqualityConverter, converterParameter: "24"));
        dataGrid.Columns.Add(hazardClassColumn);

        var gridNextSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
        gridNextSwipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "NextSectionCommand");
        dataGrid.GestureRecognizers.Add(gridNextSwipe);
        var gridPrevSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
        gridPrevSwipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "PrevSectionCommand");
        dataGrid.GestureRecognizers.Add(gridPrevSwipe);

        ContentRoot.Children.Add(dataGrid);
        formBorder.Content = ContentRoot;
        formStack.Children.Add(formBorder);
        sectionSwipeView.Content = formStack;

        // Hazard class popup
        var hazardClassCombo = new ComboBoxEdit
        {
            Margin = new Thickness(0, 0, 0, 10),
            ClearIconVisibility = IconVisibility.Never,
            ItemsSource = new string[] { "A", "B", "C" }
        };
        hazardClassCombo.SetBinding(ComboBoxEdit.SelectedValueProperty, "InspectionEdit.IssueHazardClass");

        var updateButton = new DXButton
        {
            Content = "Update",
            CornerRadius = new CornerRadius(0),
            Padding = new Thickness(40, 5),
            MinimumWidthRequest = 140
        };
        updateButton.SetBinding(DXButtonBase.CommandProperty, "UpdateHazardClassCommand");

        var cancelButton = new DXButton
        {
            Content = "Cancel",
            CornerRadius = new CornerRadius(0),
            Padding = new Thickness(40, 5),
            MinimumWidthRequest = 140
        };
        cancelButton.SetBinding(DXButtonBase.CommandProperty, "CloseHazardClassPopupCommand");

        var popupButtonStack = new DXStackLayout { Orientation = StackOrientation.Horizontal, ItemSpacing = 10 };
        popupButtonStack.Children.Add(updateButton);
        popupButtonStack.Children.Add(cancelButton);

        var hazardPopupStack = new DXStackLayout { Padding = new Thickness(10) };
        hazardPopupStack.Children.Add(new Label
        {
            Text = "Select a hazard type",
            FontSize = 20,
            FontAttributes = FontAttributes.Bold,
            Margin = new Thickness(0, 0, 0, 10)
        });
        hazardPopupStack.Children.Add(hazardClassCombo);
        hazardPopupStack.Children.Add(popupButtonStack);

        var hazardClassPopup = new DXPopup
        {
            CornerRadius = new CornerRadius(0),
            Content = hazardPopupStack
        };
        hazardClassPopup.SetBinding(DXPopupBase.IsOpenProperty, "HazardClassPopupOpen");

        // Page layout
        var pageStack = new DXStackLayout
        {
            Padding = new Thickness(20),
            VerticalOptions = LayoutOptions.Start
        };
        pageStack.Children.Add(OptionsPopup);
        pageStack.Children.Add(titleStack);
        pageStack.Children.Add(areaWrap);
        pageStack.Children.Add(headerBorder);
        pageStack.Children.Add(sectionSwipeView);
        pageStack.Children.Add(hazardClassPopup);

        Content = new DXScrollView
        {
            VerticalOptions = LayoutOptions.Start,
            Content = pageStack
        };
    }

    private async void ExitApp(object? sender, EventArgs e)
    {

        bool answer = await Application.Current!.MainPage!.DisplayAlert("Confirm Exit", "Are you sure you want to exit the application?", "Yes", "No");
        if (answer)
        {
            // Ends the process at once with exit code 0, skipping any further navigation.
            System.Environment.Exit(0);
        }
    }

    private async void Logout(object? sender, EventArgs e)
    {
        bool answer = await Application.Current!.MainPage!.DisplayAlert("Confirm Logout", "Are you sure you want to logout?", "Yes", "No");
        if (answer)
        {
            // Clears the stored user name before the absolute route switches to the login page.
            Preferences.Remove("userName");
            await Shell.Current.GoToAsync("//login");
        }
    }

    private async void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        ToolbarItem? item = sender as ToolbarItem;
        if (item != null)
        {
            // Both toolbar items have the text "Menu", so either one opens the popup.
            if (item.Text == "Menu")
                OptionsPopup.IsOpen = true;
        }
    }

    /// <summary>
    /// Grid tap handler: swipes return early so the swipe recognizers change section instead of
    /// editing a cell. The Okay, Issue, Comment and hazard class columns act on a tap.
    /// </summary>
    private void DataGridView_Tap(object? sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (e.GestureType == DevExpress.Maui.DataGrid.DataGridGestureType.Swipe)
            return;

        string pos = e.Position.ToString();
        if (pos.Contains(":"))
        {
            string[] posSplit = pos.Split(':');
            // For "Row:3", idx is 1 and 3 is parsed; otherwise the first token is tried. The tap
            // is forwarded only if that token is an integer.
            int idx = posSplit[0] == "Row" ? 1 : 0;
            if (int.TryParse(posSplit[idx], out int rowIndex))
            {
                // The Description column and unknown fields are ignored. Each returned task is
                // discarded, not awaited.
                switch (e.Column.FieldName)
                {
                    case "IssueHazardClass":
                    case "InspectionOkay":
                        _ = ViewModel.HandleRowTap((PortalApp.Models.WarehouseInspectionView)e.Item, e.Column.FieldName);
                        break;
                    case "InspectionIssue":
                        _ = ViewModel.HandleRowTap((PortalApp.Models.WarehouseInspectionView)e.Item, e.Column.FieldName);
                        break;
                    case "InspectionComment":
                        _ = ViewModel.HandleRowTap((PortalApp.Models.WarehouseInspectionView)e.Item, e.Column.FieldName);
                        break;
                }
            }
        }
    }
}
