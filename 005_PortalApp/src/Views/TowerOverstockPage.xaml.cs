/*
 * Code-behind for the tower overstock page, which binds the injected view model and fills the
 * grid's actions column with the New, Edit and Delete button templates. When a row's Id matches
 * the view model's EditId while the edit form is open, its cells are shaded. The toolbar button
 * opens an options popup. Logout and exit each ask for confirmation first.
 */
using Microsoft.Maui.Controls;
using System;
using PortalApp.Interfaces;
using PortalApp.ViewModels;
using PortalApp.Models;

namespace PortalApp.Views
{
    public partial class TowerOverstockPage : ContentPage
    {
        /// <summary>
        /// Kept only so logout can build a new AppShell with it.
        /// </summary>
        private readonly IDataService dataService;

        public TowerOverstockPage(TowerOverstockViewModel viewModel, IDataService dataService)
        {
            InitializeComponent();
            BindingContext = viewModel;
            this.dataService = dataService;
            // The actions column takes its header's New button and its cells' Edit and Delete
            // buttons from the templates built in code.
            var actionsColumn = (DevExpress.Maui.DataGrid.TemplateColumn)TowerOverstockGrid.Columns[4];
            // The cast assumes the fifth grid column is a TemplateColumn, so reordering columns in
            // the XAML breaks construction here.
            actionsColumn.HeaderContentTemplate = NewOverstockButtonTemplate;
            actionsColumn.DisplayTemplate = highlightBoundLocalDataTemplate;
            this.Appearing += TowerOverstockPage_Appearing;
        }

        private void TowerOverstockPage_Appearing(object? sender, EventArgs e)
        {
            try
            {
                // Only writes the three selectors' current values to debug output. The try/catch
                // stops a logging failure from disrupting the page appearing.
                if (BindingContext is TowerOverstockViewModel vm)
                {
                    System.Diagnostics.Debug.WriteLine($"Tower Overstock Page - After Binding: LineCode={LineCodeSelector?.SelectedValue}, Location={TowerLocationSelector?.SelectedValue}, Direction={LocationSelector?.SelectedValue}");
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error examining page state: {ex.Message}");
            }
        }

        // Rows under edit are shaded so the row the edit form works on stands out.
        private void DataGridView_CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
        {
            // The `PickedColor` resource must be defined in the application resources.
            if (e.Item is TowerOverstock row && BindingContext is TowerOverstockViewModel vm && vm.EditFormIsOpen && row.Id == vm.EditId)
                e.BackgroundColor = (Color)Application.Current!.Resources["PickedColor"]!;
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            OptionsPopup.IsOpen = true;
        }

        private async void Logout(object sender, EventArgs e)
        {
            // Replacing MainPage with a fresh AppShell discards the current navigation stack and
            // returns to the shell's start.
            if (await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No"))
                Application.Current.MainPage = new AppShell(dataService);
        }

        private async void ExitApp(object sender, EventArgs e)
        {
            // Only a Yes answer quits; No leaves the page as it is.
            if (await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No"))
                Application.Current.Quit();
        }
    }
} 
