using Microsoft.Maui.Controls;
using System;
using PortalApp.Repositories;
using PortalApp.ViewModels;
using PortalApp.Models;

namespace PortalApp.Views
{
    public partial class TowerOverstockPage : ContentPage
    {
        public TowerOverstockPage()
        {
            InitializeComponent();
            // The XAML also binds Appearing to InitializeCommand; this handler only logs the combo
            // box values and never changes state.
            this.Appearing += TowerOverstockPage_Appearing;
        }

        private void TowerOverstockPage_Appearing(object? sender, EventArgs e)
        {
            try
            {
                // Nothing is logged until a TowerOverstockPageViewModel is the BindingContext.
                if (BindingContext is TowerOverstockPageViewModel vm)
                {
                    System.Diagnostics.Debug.WriteLine($"Tower Overstock Page - After Binding: LineCode={LineCodeSelector?.SelectedValue}, Location={TowerLocationSelector?.SelectedValue}, Direction={LocationSelector?.SelectedValue}");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a logging failure cannot break page display.
                System.Diagnostics.Debug.WriteLine($"Error examining page state: {ex.Message}");
            }
        }
    }
} 
