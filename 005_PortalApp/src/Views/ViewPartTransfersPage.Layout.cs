/*
 * Builds the whole transfers page in code, with its input pickers, pager, transfers grid and
 * popups, all bound by name to view-model properties and commands.
 */
using CommunityToolkit.Mvvm.Input;
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using PortalApp.Behaviors;
using PortalApp.Converters;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ViewPartTransfersPage : ContentPage
{
    /// <summary>
    /// Only this popup is held in a field; the context-menu and edit popups open through their
    /// bound IsOpen properties.
    /// </summary>
    private DXPopup OptionsPopup;
    private TextEdit ScannerTextEdit;
    private ComboBoxEdit FromSelector;
    private ComboBoxEdit ToSelector;
    private DataGridView TransfersGrid;

    /// <summary>
    /// Bindings use string paths, so a renamed view-model member breaks them without a compile
    /// error.
    /// </summary>
    private void InitializeComponent()
    {
        var pageNumberConverter = new PageNumberToInveseBoolConverter();

        Resources = new ResourceDictionary
        {
            { "DataGridHeightConverter", new DataGridHeightConverter() },
            { "PageNumberToInveseBoolConverter", pageNumberConverter }
        };

        var firstToolbarItem = new ToolbarItem();
        firstToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(firstToolbarItem);

        var secondToolbarItem = new ToolbarItem();
        secondToolbarItem.Clicked += ToolbarItem_Clicked;
        ToolbarItems.Add(secondToolbarItem);

        // Load the page data each time the page appears
        var appearingBehavior = new EventToCommandBehavior();
        appearingBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Appearing");
        appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "InitializeCommand");
        Behaviors.Add(appearingBehavior);

        var mainLayout = new DXStackLayout
        {
            Padding = new Thickness(20),
            VerticalOptions = LayoutOptions.Start
        };

        // Options popup (logout / exit)
        var logoutButton = new DXButton
        {
            Content = "Logout",
            FontSize = 18,
            FontAttributes = FontAttributes.Bold,
            CornerRadius = 0,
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
            CornerRadius = 0,
            Padding = new Thickness(0, 5),
            BorderColor = Colors.Black,
            Margin = new Thickness(0),
            BackgroundColor = Colors.Transparent
        };
        exitButton.Clicked += ExitApp;

        var optionsLayout = new DXStackLayout
        {
            ItemSpacing = 5,
            Padding = new Thickness(0, 2),
            WidthRequest = 145
        };
        optionsLayout.Children.Add(logoutButton);
        optionsLayout.Children.Add(exitButton);

        var optionsBorder = new DXBorder
        {
            BorderThickness = new Thickness(0.5),
            CornerRadius = 0,
            Content = optionsLayout
        };
        optionsBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Color.FromArgb("#333"), Color.FromArgb("#FFF"));

        OptionsPopup = new DXPopup
        {
            StyleId = "OptionsPopup",
            CornerRadius = 0,
            AllowShadow = true,
            HorizontalAlignment = PopupHorizontalAlignment.Right,
            VerticalAlignment = PopupVerticalAlignment.Top,
            Margin = new Thickness(0, 51, 15, 0),
            AllowScrim = true,
            CloseOnScrimTap = true,
            Content = optionsBorder
        };
        mainLayout.Children.Add(OptionsPopup);

        // Header
        var headerLayout = new DXStackLayout
        {
            Margin = new Thickness(0, 0, 0, 40),
            VerticalOptions = LayoutOptions.Start
        };
        headerLayout.Children.Add(new Label
        {
            Text = "Warehouse Internal Transfers",
            FontSize = 48,
            FontAttributes = FontAttributes.Bold
        });
        headerLayout.Children.Add(new Label
        {
            Text = "View All Parts Transfers",
            FontSize = 16
        });
        mainLayout.Children.Add(headerLayout);

        // Scanner and transfer selectors
        var inputLayout = new DXStackLayout
        {
            Orientation = StackOrientation.Horizontal,
            ItemSpacing = 25,
            Margin = new Thickness(0, 40, 0, 20)
        };

        ScannerTextEdit = new TextEdit
        {
            StyleId = "ScannerTextEdit",
            WidthRequest = 250,
            HeightRequest = 64,
            LabelText = "Invoice #"
        };
        ScannerTextEdit.SetBinding(TextEditBase.TextProperty, "ScannedText", BindingMode.TwoWay);
        ScannerTextEdit.Unfocused += ScannerTextEdit_Unfocused;
        ScannerTextEdit.TextChanged += ScannerTextEdit_TextChanged;
        inputLayout.Children.Add(ScannerTextEdit);

        FromSelector = new ComboBoxEdit
        {
            StyleId = "FromSelector",
            WidthRequest = 180,
            LabelText = "Transfer From",
            KeepFocusOnItemSelection = false,
            ClearIconVisibility = IconVisibility.Never
        };
        FromSelector.SetBinding(ItemsEditBase.ItemsSourceProperty, "TransferFrom");
        FromSelector.SetBinding(ComboBoxEdit.SelectedValueProperty, "SelectedFrom", BindingMode.TwoWay);
        inputLayout.Children.Add(FromSelector);

        ToSelector = new ComboBoxEdit
        {
            StyleId = "ToSelector",
            WidthRequest = 180,
            LabelText = "Transfer To",
            KeepFocusOnItemSelection = false,
            ClearIconVisibility = IconVisibility.Never
        };
        ToSelector.SetBinding(ItemsEditBase.ItemsSourceProperty, "TransferTo");
        ToSelector.SetBinding(ComboBoxEdit.SelectedValueProperty, "SelectedTo", BindingMode.TwoWay);
        inputLayout.Children.Add(ToSelector);

        mainLayout.Children.Add(inputLayout);

        // Pager
        var pagerBorder = new DXBorder
        {
            BorderThickness = new Thickness(1),
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Fill
        };
        pagerBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);
        pagerBorder.SetBinding(VisualElement.IsVisibleProperty, "PagerVisible");

        var pagerLayout = new DXStackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(20),
            ItemSpacing = 120
        };

        var pageLabel = new Label
        {
            TextColor = Colors.White,
            FontSize = 18,
            VerticalOptions = LayoutOptions.Center
        };
        pageLabel.SetBinding(Label.TextProperty, "PageLabelText");
        pagerLayout.Children.Add(pageLabel);

        var pageButtonsLayout = new DXStackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center,
            ItemSpacing = 20
        };

        var firstPageButton = new DXButton
        {
            Content = "«",
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            CommandParameter = 1
        };
        firstPageButton.SetBinding(VisualElement.IsEnabledProperty, "FirstPageButtonEnabled");
        firstPageButton.SetBinding(DXButtonBase.CommandProperty, "GoToPageCommand");
        pageButtonsLayout.Children.Add(firstPageButton);

        var previousPageButton = new DXButton
        {
            Content = "‹",
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        previousPageButton.SetBinding(VisualElement.IsEnabledProperty, "FirstPageButtonEnabled");
        previousPageButton.SetBinding(DXButtonBase.CommandProperty, "GoToPreviousPageCommand");
        pageButtonsLayout.Children.Add(previousPageButton);

        var pageOneButton = new DXButton
        {
            Content = "1",
            DisabledTextColor = Colors.BlueViolet,
            FontSize = 18,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            CommandParameter = 1
        };
        pageOneButton.SetBinding(VisualElement.IsEnabledProperty,
            new Binding("PageNumber", converter: pageNumberConverter, converterParameter: "1"));
        pageOneButton.SetBinding(DXButtonBase.CommandProperty, "GoToPageCommand");
        pageButtonsLayout.Children.Add(pageOneButton);

        var firstEllipsisButton = new DXButton
        {
            Content = "…",
            IsEnabled = false,
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        firstEllipsisButton.SetBinding(VisualElement.IsVisibleProperty, "FirstEllipsisVisible");
        pageButtonsLayout.Children.Add(firstEllipsisButton);

        var pageNumbersView = new DXCollectionView
        {
            Orientation = LayoutOrientation.Horizontal,
            ItemSpacing = 20,
            VerticalOptions = LayoutOptions.Start,
            ReduceSizeToContent = true,
            HeightRequest = 40,
            ItemTemplate = new DataTemplate(new PageButtonTemplate().LoadDataTemplate)
        };
        pageNumbersView.SetBinding(DXCollectionView.ItemsSourceProperty, "PageNumbers");
        pageButtonsLayout.Children.Add(pageNumbersView);

        var lastEllipsisButton = new DXButton
        {
            Content = "…",
            IsEnabled = false,
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        lastEllipsisButton.SetBinding(VisualElement.IsVisibleProperty, "LastEllipsisVisible");
        pageButtonsLayout.Children.Add(lastEllipsisButton);

        var lastPageNumberButton = new DXButton
        {
            DisabledTextColor = Colors.BlueViolet,
            FontSize = 18,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        lastPageNumberButton.SetBinding(DXBorder.ContentProperty, "LastPageNumber");
        lastPageNumberButton.SetBinding(VisualElement.IsEnabledProperty, "LastPageButtonEnabled");
        lastPageNumberButton.SetBinding(DXButtonBase.CommandProperty, "GoToPageCommand");
        lastPageNumberButton.SetBinding(DXButtonBase.CommandParameterProperty, "LastPageNumber");
        pageButtonsLayout.Children.Add(lastPageNumberButton);

        var nextPageButton = new DXButton
        {
            Content = "›",
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalOptions = LayoutOptions.Center,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        nextPageButton.SetBinding(VisualElement.IsEnabledProperty, "LastPageButtonEnabled");
        nextPageButton.SetBinding(DXButtonBase.CommandProperty, "GoToNextPageCommand");
        pageButtonsLayout.Children.Add(nextPageButton);

        var lastPageButton = new DXButton
        {
            Content = "»",
            FontSize = 28,
            WidthRequest = 40,
            HeightRequest = 40,
            VerticalContentAlignment = LayoutAlignment.Center,
            HorizontalContentAlignment = LayoutAlignment.Center,
            ButtonType = DXButtonType.ToolButton,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(0),
            Margin = new Thickness(0)
        };
        lastPageButton.SetBinding(VisualElement.IsEnabledProperty, "LastPageButtonEnabled");
        lastPageButton.SetBinding(DXButtonBase.CommandProperty, "GoToPageCommand");
        lastPageButton.SetBinding(DXButtonBase.CommandParameterProperty, "LastPageNumber");
        pageButtonsLayout.Children.Add(lastPageButton);

        pagerLayout.Children.Add(pageButtonsLayout);
        pagerBorder.Content = pagerLayout;
        mainLayout.Children.Add(pagerBorder);

        // Transfers grid
        TransfersGrid = new DataGridView
        {
            StyleId = "TransfersGrid",
            RowHeight = 80,
            ColumnHeaderHeight = 50,
            ReduceHeightToContent = true
        };
        TransfersGrid.SetBinding(DataGridView.ItemsSourceProperty, "Transfers");
        TransfersGrid.SetBinding(DataGridView.RowLongPressCommandProperty, "OpenContextMenuCommand");
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "TransferFrom",
            Caption = "From",
            Width = new GridLength(80),
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "TransferTo",
            Caption = "To",
            Width = new GridLength(80),
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "InvoiceNumber",
            Caption = "Invoice #",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "Description",
            Caption = "Description",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "ReceivedBy",
            Caption = "Receiver",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new DateColumn
        {
            FieldName = "DateCreated",
            Caption = "Date Received",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new TextColumn
        {
            FieldName = "CompletedBy",
            Caption = "Completed By",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new DateColumn
        {
            FieldName = "DateCompleted",
            Caption = "Date Completed",
            HorizontalContentAlignment = TextAlignment.Center
        });
        TransfersGrid.Columns.Add(new CheckBoxColumn
        {
            FieldName = "Completed",
            HorizontalContentAlignment = TextAlignment.Center
        });
        mainLayout.Children.Add(TransfersGrid);

        // Context menu popup (edit / delete)
        var editButton = new DXButton
        {
            Content = "Edit",
            WidthRequest = 100,
            CornerRadius = 0
        };
        editButton.SetBinding(DXButtonBase.CommandProperty, "StartEditTransferCommand");

        var deleteButton = new DXButton
        {
            Content = "Delete",
            WidthRequest = 100,
            CornerRadius = 0
        };
        deleteButton.SetBinding(DXButtonBase.CommandProperty, "DeleteTransferCommand");

        var contextMenuLayout = new DXStackLayout();
        contextMenuLayout.Children.Add(editButton);
        contextMenuLayout.Children.Add(deleteButton);

        var contextMenuBorder = new DXBorder
        {
            BorderThickness = new Thickness(1),
            CornerRadius = 0,
            Content = contextMenuLayout
        };
        contextMenuBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);

        var contextMenuPopup = new DXPopup
        {
            HorizontalAlignment = PopupHorizontalAlignment.Center,
            VerticalAlignment = PopupVerticalAlignment.Center,
            CornerRadius = 0,
            Content = contextMenuBorder
        };
        contextMenuPopup.SetBinding(DXPopupBase.IsOpenProperty, "ContextMenuOpen");
        mainLayout.Children.Add(contextMenuPopup);

        // Edit transfer popup
        var editLayout = new DXStackLayout
        {
            ItemSpacing = 10
        };
        editLayout.Children.Add(new Label
        {
            Text = "Edit Transfer",
            FontAttributes = FontAttributes.Bold,
            FontSize = 28
        });

        var editFromSelector = new ComboBoxEdit
        {
            DisplayMember = "DisplayText",
            ValueMember = "Value"
        };
        editFromSelector.SetBinding(ItemsEditBase.ItemsSourceProperty, "TransferFroms");
        editFromSelector.SetBinding(ComboBoxEdit.SelectedValueProperty, "EditTransferFrom", BindingMode.TwoWay);
        editLayout.Children.Add(editFromSelector);

        var editToSelector = new ComboBoxEdit
        {
            DisplayMember = "DisplayText",
            ValueMember = "Value"
        };
        editToSelector.SetBinding(ItemsEditBase.ItemsSourceProperty, "TransferTos");
        editToSelector.SetBinding(ComboBoxEdit.SelectedValueProperty, "EditTransferTo", BindingMode.TwoWay);
        editLayout.Children.Add(editToSelector);

        var editDescriptionSelector = new ComboBoxEdit();
        editDescriptionSelector.SetBinding(ItemsEditBase.ItemsSourceProperty, "DescriptionList");
        editDescriptionSelector.SetBinding(ComboBoxEdit.SelectedValueProperty, "EditTransferDescription", BindingMode.TwoWay);
        editLayout.Children.Add(editDescriptionSelector);

        var editButtonsLayout = new DXStackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center,
            ItemSpacing = 10
        };

        var saveButton = new DXButton
        {
            Content = "Save",
            CornerRadius = 0,
            WidthRequest = 120
        };
        saveButton.SetBinding(DXButtonBase.CommandProperty, "SaveTransferCommand");
        editButtonsLayout.Children.Add(saveButton);

        var cancelButton = new DXButton
        {
            Content = "Cancel",
            CornerRadius = 0,
            WidthRequest = 120,
            BackgroundColor = Colors.Red
        };
        cancelButton.SetBinding(DXButtonBase.CommandProperty, "CancelEditCommand");
        editButtonsLayout.Children.Add(cancelButton);

        editLayout.Children.Add(editButtonsLayout);

        var editBorder = new DXBorder
        {
            BorderThickness = new Thickness(1),
            CornerRadius = 0,
            Padding = new Thickness(20, 10, 20, 20),
            WidthRequest = 300,
            Content = editLayout
        };
        editBorder.SetAppThemeColor(DXViewBase.BorderColorProperty, Colors.Black, Colors.White);

        var editPopup = new DXPopup
        {
            HorizontalAlignment = PopupHorizontalAlignment.Center,
            VerticalAlignment = PopupVerticalAlignment.Center,
            CornerRadius = 0,
            Content = editBorder
        };
        editPopup.SetBinding(DXPopupBase.IsOpenProperty, "EditTransferPopupOpen");
        mainLayout.Children.Add(editPopup);

        Content = new DXScrollView
        {
            VerticalOptions = LayoutOptions.Start,
            Content = mainLayout
        };
    }
}
